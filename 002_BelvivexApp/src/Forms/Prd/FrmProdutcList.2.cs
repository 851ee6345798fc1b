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
            aWR = new DataGridViewTotals();
            aWr = new SplitContainer();
            aWS = new DataGridView();
            aWT = new BaseToolbar();
            aWs = new Button();
            aWt = new Panel();
            aWU = new BaseToolbar();
            ((System.ComponentModel.ISupportInitialize)aWR).BeginInit();
            ((System.ComponentModel.ISupportInitialize)aWr).BeginInit();
            aWr.Panel1.SuspendLayout();
            aWr.Panel2.SuspendLayout();
            aWr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)aWS).BeginInit();
            aWt.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridViewX1
            // 
            aWR.AllowUserToAddRows = false;
            aWR.AllowUserToOrderColumns = true;
            aWR.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            aWR.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            aWR.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            aWR.ColumnHeadersHeight = 32;
            aWR.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            aWR.DefaultCellStyle = dataGridViewCellStyle2;
            aWR.Dock = DockStyle.Fill;
            aWR.EnableHeadersVisualStyles = false;
            aWR.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWR.Location = new System.Drawing.Point(0, 0);
            aWR.Margin = new Padding(4, 3, 4, 3);
            aWR.Name = aW;
            aWR.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            aWR.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            aWR.RowHeadersWidth = 15;
            aWR.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            aWR.Size = new System.Drawing.Size(884, 209);
            aWR.TabIndex = 13;
            aWR.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            aWR.TotalRowFont = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWR.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWR.TotalRowHeight = 25;
            // 
            // splitContainer1
            // 
            aWr.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            aWr.Dock = DockStyle.Fill;
            aWr.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWr.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWr.Location = new System.Drawing.Point(0, 31);
            aWr.Name = az;
            aWr.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            aWr.Panel1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            aWr.Panel1.Controls.Add(aWR);
            aWr.Panel1.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWr.Panel1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWr.Panel1.RightToLeft = RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            aWr.Panel2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            aWr.Panel2.Controls.Add(aWS);
            aWr.Panel2.Controls.Add(aWT);
            aWr.Panel2.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWr.Panel2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWr.Panel2.RightToLeft = RightToLeft.Yes;
            aWr.Size = new System.Drawing.Size(884, 430);
            aWr.SplitterDistance = 209;
            aWr.TabIndex = 14;
            // 
            // dataGridViewX2
            // 
            aWS.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            aWS.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle4.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            aWS.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            aWS.ColumnHeadersHeight = 32;
            aWS.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle5.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            aWS.DefaultCellStyle = dataGridViewCellStyle5;
            aWS.Dock = DockStyle.Fill;
            aWS.EnableHeadersVisualStyles = false;
            aWS.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWS.Location = new System.Drawing.Point(0, 30);
            aWS.Name = lD;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle6.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            aWS.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            aWS.RowHeadersWidth = 15;
            aWS.Size = new System.Drawing.Size(884, 187);
            aWS.TabIndex = 0;
            // 
            // toolBar2
            // 
            aWT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            aWT.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            aWT.Dock = DockStyle.Top;
            aWT.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWT.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWT.Location = new System.Drawing.Point(0, 0);
            aWT.Margin = new Padding(0);
            aWT.MinimumSize = new System.Drawing.Size(500, 30);
            aWT.Name = lE;
            aWT.RightToLeft = RightToLeft.Yes;
            aWT.Size = new System.Drawing.Size(884, 30);
            aWT.TabIndex = 1;
            // 
            // B2Search
            // 
            aWs.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            aWs.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            aWs.BackColor = System.Drawing.Color.Transparent;
            aWs.BackgroundImage = Properties.Resources.App24x24;
            aWs.BackgroundImageLayout = ImageLayout.None;
            aWs.FlatAppearance.BorderSize = 0;
            aWs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            aWs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            aWs.FlatStyle = FlatStyle.Flat;
            aWs.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWs.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWs.ImageAlign = ContentAlignment.TopCenter;
            aWs.Location = new System.Drawing.Point(741, 3);
            aWs.Margin = new Padding(5, 0, 5, 0);
            aWs.Name = lRP;
            aWs.RightToLeft = RightToLeft.No;
            aWs.Size = new System.Drawing.Size(139, 25);
            aWs.TabIndex = 41;
            aWs.Text = l2a;
            aWs.TextImageRelation = TextImageRelation.TextBeforeImage;
            aWs.UseVisualStyleBackColor = false;
            aWs.Click += B2SearchClick;
            // 
            // panel1
            // 
            aWt.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            aWt.Controls.Add(aWU);
            aWt.Controls.Add(aWs);
            aWt.Dock = DockStyle.Top;
            aWt.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWt.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWt.Location = new System.Drawing.Point(0, 0);
            aWt.Name = lr;
            aWt.Size = new System.Drawing.Size(884, 31);
            aWt.TabIndex = 15;
            // 
            // toolBar1
            // 
            aWU.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            aWU.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            aWU.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            aWU.Font = new System.Drawing.Font(Belvivex.App.Dtos.Session.Current.Font, 9.2F);
            aWU.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            aWU.Location = new System.Drawing.Point(0, -1);
            aWU.Margin = new Padding(0);
            aWU.MinimumSize = new System.Drawing.Size(500, 30);
            aWU.Name = lS;
            aWU.RightToLeft = RightToLeft.Yes;
            aWU.Size = new System.Drawing.Size(736, 30);
            aWU.TabIndex = 42;
            // 
            // FrmProdutcList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(884, 461);
            Controls.Add(aWr);
            Controls.Add(aWt);
            Margin = new Padding(4, 3, 4, 3);
            MinimumFormSize = new System.Drawing.Size(900, 500);
            MinimumSize = new System.Drawing.Size(900, 500);
            Name = lt;
            Text = l10;
            ((System.ComponentModel.ISupportInitialize)aWR).EndInit();
            aWr.Panel1.ResumeLayout(false);
            aWr.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)aWr).EndInit();
            aWr.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)aWS).EndInit();
            aWt.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

#nullable enable
        #region Events

        /// <summary>
        /// These handlers go through RunSafe for error handling, while the log, pop-up, exit and
        /// second-button handlers call their methods directly, so exceptions there are not caught
        /// here.
        /// </summary>
        private void B1CopyClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => C(), lQ);
        private void BtnHeadCorrectionClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => d(), "");
        private void BtnCorrectionClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => c(), "");
        private void B1SearchClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => E(), lS);
        private void B1PasteClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => D(), lR);
        private void BtnDescriptionClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => e(), "");
        private void B1LogClick(object? s, EventArgs v) => g();
        private void B1PopUpClick(object? s, EventArgs v) => G();
        private void ToolBarExit2007Click(object? s, EventArgs v) => H();
        private void B1ExcelClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => F(), lT);
        private void B2Button1ClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => f(), "");
        private void B2Button2Click(object? s, EventArgs v) => h();
        private void B2Button3ClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => i(), "");
        private void B1ReportClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => J(), "");
        private void B2Button4ClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => j(), "");
        private void TmCloseTickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => K(), "");
        #endregion

        private async Task AddAttributeAsync()
        {
            // With no real product row selected, the attribute grid is cleared rather than left
            // showing another product's attributes.
            if (aWR.CurrentRow == null || aWR.CurrentRow.IsNewRow) { aWS.DataSource = null; return; }

            var newAttribute = new ProductAttributes
            {
                Name = a9,
                IsActive = true,
                InsertedBy = Session.Current.UserId
            };
            // A null cell value converts to product id 0, and the form is disposed when the method
            // exits.
            using var frm = new FrmProductAttributes(Convert.ToInt32(aWR.CurrentRow.Cells[Ig].Value), newAttribute, aWn, true, false);
            // The attribute list is reloaded only when the dialog returns OK.
            if (await FormDialogHelper.ShowDialogAsync(frm, this) == DialogResult.OK)
            {
                // اگر فرم دیگر دیسپوز شده، بدون تاخیر خارج شو
                if (IsDisposed) return;
                // فرصت تازه‌سازی DataSource
                await L();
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
