using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Prd;
using Belvivex.App.Forms.Reports.Prd;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList : BaseForm
    {
        #region Initialize Components
        /// <summary>
        /// Each BeginInit and SuspendLayout here is paired with an EndInit or ResumeLayout at the
        /// end, so layout runs only once. Fill-docked controls are added before top-docked ones so
        /// the toolbar claims its strip first and the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            dataGridView = new DataGridViewTotals();
            splitContainer = new SplitContainer();
            dgvDetails = new DataGridView();
            topToolbar = new BaseToolbar();
            btnToggleDetails = new Button();
            toolbarPanel = new Panel();
            bottomToolbar = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvDetails).BeginInit();
            toolbarPanel.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridViewX1
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToOrderColumns = true;
            dataGridView.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            dataGridView.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.ColumnHeadersHeight = 32;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            dataGridView.Location = new System.Drawing.Point(0, 0);
            dataGridView.Margin = new Padding(4, 3, 4, 3);
            dataGridView.Name = aW;
            dataGridView.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView.RowHeadersWidth = 15;
            dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView.Size = new System.Drawing.Size(884, 209);
            dataGridView.TabIndex = 13;
            dataGridView.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            dataGridView.TotalRowFont = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            dataGridView.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridView.TotalRowHeight = 25;
            // 
            // splitContainer1
            // 
            splitContainer.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            splitContainer.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            splitContainer.Location = new System.Drawing.Point(0, 31);
            splitContainer.Name = az;
            splitContainer.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer.Panel1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            splitContainer.Panel1.Controls.Add(dataGridView);
            splitContainer.Panel1.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            splitContainer.Panel1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            splitContainer.Panel1.RightToLeft = RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            splitContainer.Panel2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            splitContainer.Panel2.Controls.Add(dgvDetails);
            splitContainer.Panel2.Controls.Add(topToolbar);
            splitContainer.Panel2.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            splitContainer.Panel2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            splitContainer.Panel2.RightToLeft = RightToLeft.Yes;
            splitContainer.Size = new System.Drawing.Size(884, 430);
            splitContainer.SplitterDistance = 209;
            splitContainer.TabIndex = 14;
            // 
            // dataGridViewX2
            // 
            dgvDetails.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            dgvDetails.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle4.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            dgvDetails.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dgvDetails.ColumnHeadersHeight = 32;
            dgvDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle5.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            dgvDetails.DefaultCellStyle = dataGridViewCellStyle5;
            dgvDetails.Dock = DockStyle.Fill;
            dgvDetails.EnableHeadersVisualStyles = false;
            dgvDetails.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            dgvDetails.Location = new System.Drawing.Point(0, 30);
            dgvDetails.Name = lD;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle6.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dgvDetails.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dgvDetails.RowHeadersWidth = 15;
            dgvDetails.Size = new System.Drawing.Size(884, 187);
            dgvDetails.TabIndex = 0;
            // 
            // toolBar2
            // 
            topToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            topToolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            topToolbar.Dock = DockStyle.Top;
            topToolbar.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            topToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            topToolbar.Location = new System.Drawing.Point(0, 0);
            topToolbar.Margin = new Padding(0);
            topToolbar.MinimumSize = new System.Drawing.Size(500, 30);
            topToolbar.Name = lE;
            topToolbar.RightToLeft = RightToLeft.Yes;
            topToolbar.Size = new System.Drawing.Size(884, 30);
            topToolbar.TabIndex = 1;
            // 
            // B2Search
            // 
            btnToggleDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnToggleDetails.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnToggleDetails.BackColor = System.Drawing.Color.Transparent;
            btnToggleDetails.BackgroundImage = Properties.Resources.App24x24;
            btnToggleDetails.BackgroundImageLayout = ImageLayout.None;
            btnToggleDetails.FlatAppearance.BorderSize = 0;
            btnToggleDetails.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnToggleDetails.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnToggleDetails.FlatStyle = FlatStyle.Flat;
            btnToggleDetails.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            btnToggleDetails.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnToggleDetails.ImageAlign = ContentAlignment.TopCenter;
            btnToggleDetails.Location = new System.Drawing.Point(741, 3);
            btnToggleDetails.Margin = new Padding(5, 0, 5, 0);
            btnToggleDetails.Name = lRP;
            btnToggleDetails.RightToLeft = RightToLeft.No;
            btnToggleDetails.Size = new System.Drawing.Size(139, 25);
            btnToggleDetails.TabIndex = 41;
            btnToggleDetails.Text = l2a;
            btnToggleDetails.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnToggleDetails.UseVisualStyleBackColor = false;
            btnToggleDetails.Click += BtnToggleDetails_Click;
            // 
            // panel1
            // 
            toolbarPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            toolbarPanel.Controls.Add(bottomToolbar);
            toolbarPanel.Controls.Add(btnToggleDetails);
            toolbarPanel.Dock = DockStyle.Top;
            toolbarPanel.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            toolbarPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            toolbarPanel.Location = new System.Drawing.Point(0, 0);
            toolbarPanel.Name = lr;
            toolbarPanel.Size = new System.Drawing.Size(884, 31);
            toolbarPanel.TabIndex = 15;
            // 
            // toolBar1
            // 
            bottomToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            bottomToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            bottomToolbar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            bottomToolbar.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.CurrentFont.FontFamily, 9.2F);
            bottomToolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            bottomToolbar.Location = new System.Drawing.Point(0, -1);
            bottomToolbar.Margin = new Padding(0);
            bottomToolbar.MinimumSize = new System.Drawing.Size(500, 30);
            bottomToolbar.Name = lS;
            bottomToolbar.RightToLeft = RightToLeft.Yes;
            bottomToolbar.Size = new System.Drawing.Size(736, 30);
            bottomToolbar.TabIndex = 42;
            // 
            // FrmProdutcList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(884, 461);
            Controls.Add(splitContainer);
            Controls.Add(toolbarPanel);
            Margin = new Padding(4, 3, 4, 3);
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = lt;
            Text = l10;
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvDetails).EndInit();
            toolbarPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

#nullable enable

        private async Task AddAttributeAsync()
        {
            // With no real product row selected, the attribute grid is cleared rather than left
            // showing another product's attributes.
            if (dataGridView.CurrentRow == null || dataGridView.CurrentRow.IsNewRow) { dgvDetails.DataSource = null; return; }

            var newAttribute = new ProductAttributes
            {
                Name = a9,
                IsActive = true,
                InsertedBy = Session.Current.UserId
            };
            // A null cell value converts to product id 0, and the form is disposed when the method
            // exits.
            using var frm = new FrmProductAttributes(Convert.ToInt32(dataGridView.CurrentRow.Cells[nameof(Products.Id)].Value), newAttribute, _dbContextFactory, true, false);
            // The attribute list is reloaded only when the dialog returns OK.
            if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK)
            {
                // اگر فرم دیگر دیسپوز شده، بدون تاخیر خارج شو
                if (IsDisposed) return;
                // فرصت تازه‌سازی DataSource
                await ShowSelectedDetailsAsync();
            }
        }
        #region ViewModels
        /// <summary>
        /// ViewModel نمایش ویژگی‌های محصول
        /// </summary>
        private class ProductAttributeViewModel
        {
            public long SortIndex { get; set; }
            public long Id { get; set; }
            public long? ProductId { get; set; }
            public string? AttributeName { get; set; }
            public string? AttributeValue { get; set; }
            public bool? IsActive { get; set; }
            public string? Description { get; set; }
        }
        #endregion
    }
}
