using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Data;
using Belvivex.App.Forms.Auth;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Helpers;
using Belvivex.App.Forms.sale;
using Belvivex.App.Models.cas;
using Belvivex.Core.Services.cas;
using Belvivex.Core.Services.dlv;
using Belvivex.Core.Models.cas;
using Belvivex.Core.Services.gnr;
using Belvivex.Core.Models.dlv;
using Belvivex.Core.Variables;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc : BaseForm
    {
        /// <summary>
        /// Enter presses BGR through AcceptButton; the grid's BeginInit/EndInit and suspended
        /// layout hold off setup until every property is assigned.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.BGQ = new System.Windows.Forms.MaskedTextBox();
            this.BGq = new System.Windows.Forms.Button();
            this.BGR = new System.Windows.Forms.Button();
            this.BGr = new System.Windows.Forms.TextBox();
            this.BGS = new System.Windows.Forms.Label();
            this.BGs = new System.Windows.Forms.Label();
            this.BGT = new System.Windows.Forms.Label();
            this.BGt = new System.Windows.Forms.Button();
            this.BGU = new System.Windows.Forms.Label();
            this.BGu = new System.Windows.Forms.Label();
            this.BGV = new System.Windows.Forms.TextBox();
            this.BGv = new System.Windows.Forms.TextBox();
            this.BGW = new System.Windows.Forms.Label();
            this.BGw = new System.Windows.Forms.Button();
            this.BGX = new System.Windows.Forms.Button();
            this.BGx = new Belvivex.App.Controls.DataGridViewTotals();
            this.BGY = new System.Windows.Forms.CheckBox();
            this.BGy = new System.Windows.Forms.Label();
            this.Bga = new Belvivex.App.Controls.CustomComboBox();
            this.BGZ = new Belvivex.App.Controls.BaseToolbar();
            this.BGz = new System.Windows.Forms.TextBox();
            this.BgA = new System.Windows.Forms.Label();
            this.BgB = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.BGx)).BeginInit();
            this.SuspendLayout();
            // 
            // BGQ
            // 
            this.BGQ.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.BGQ.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.BGQ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BGQ.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGQ.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGQ.Location = new System.Drawing.Point(797, 11);
            this.BGQ.Mask = AppDataHelper.GetCurrentDate();
            this.BGQ.Name = "BGQ";
            this.BGQ.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BGQ.Size = new System.Drawing.Size(75, 22);
            this.BGQ.TabIndex = 0;
            this.BGQ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BGq
            // 
            this.BGq.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.BGq.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.BGq.FlatAppearance.BorderSize = 0;
            this.BGq.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BGq.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BGq.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BGq.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGq.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGq.Location = new System.Drawing.Point(774, 521);
            this.BGq.Name = "BGq";
            this.BGq.Size = new System.Drawing.Size(98, 27);
            this.BGq.TabIndex = 4;
            this.BGq.Text = "إلغاء ( Esc  )";
            this.BGq.UseVisualStyleBackColor = false;
            // 
            // BGR
            // 
            this.BGR.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.BGR.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.BGR.FlatAppearance.BorderSize = 0;
            this.BGR.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BGR.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BGR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BGR.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGR.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGR.Location = new System.Drawing.Point(661, 521);
            this.BGR.Name = "BGR";
            this.BGR.Size = new System.Drawing.Size(98, 27);
            this.BGR.TabIndex = 3;
            this.BGR.Text = "تسجيل ( F12 )";
            this.BGR.UseVisualStyleBackColor = false;
            // 
            // BGr
            // 
            this.BGr.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.BGr.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.BGr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BGr.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGr.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGr.Location = new System.Drawing.Point(100, 78);
            this.BGr.Name = "BGr";
            this.BGr.Size = new System.Drawing.Size(772, 22);
            this.BGr.TabIndex = 9;
            // 
            // BGS
            // 
            this.BGS.AutoSize = true;
            this.BGS.BackColor = System.Drawing.Color.Transparent;
            this.BGS.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGS.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGS.Location = new System.Drawing.Point(31, 78);
            this.BGS.Name = "BGS";
            this.BGS.Size = new System.Drawing.Size(58, 22);
            this.BGS.TabIndex = 10;
            this.BGS.Text = "الملاحظة";
            // 
            // BGs
            // 
            this.BGs.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.BGs.BackColor = System.Drawing.Color.Transparent;
            this.BGs.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGs.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGs.Location = new System.Drawing.Point(91, 505);
            this.BGs.Name = "BGs";
            this.BGs.Size = new System.Drawing.Size(120, 20);
            this.BGs.TabIndex = 13;
            this.BGs.Text = "01/01/1999";
            this.BGs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGT
            // 
            this.BGT.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.BGT.BackColor = System.Drawing.Color.Transparent;
            this.BGT.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGT.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGT.Location = new System.Drawing.Point(91, 532);
            this.BGT.Name = "BGT";
            this.BGT.Size = new System.Drawing.Size(120, 20);
            this.BGT.TabIndex = 14;
            this.BGT.Text = "09:45";
            this.BGT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGt
            // 
            this.BGt.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.BGt.BackColor = System.Drawing.Color.Transparent;
            this.BGt.BackgroundImage = global::Belvivex.App.Properties.Resources.Calendar24x24;
            this.BGt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BGt.FlatAppearance.BorderSize = 0;
            this.BGt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BGt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BGt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BGt.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGt.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BGt.Location = new System.Drawing.Point(723, 10);
            this.BGt.Margin = new System.Windows.Forms.Padding(4);
            this.BGt.Name = "BGt";
            this.BGt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BGt.Size = new System.Drawing.Size(67, 27);
            this.BGt.TabIndex = 202;
            this.BGt.Text = "اليوم";
            this.BGt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BGt.UseVisualStyleBackColor = false;
            this.BGt.Click += this.A;
            // 
            // BGU
            // 
            this.BGU.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.BGU.AutoSize = true;
            this.BGU.BackColor = System.Drawing.Color.Transparent;
            this.BGU.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGU.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGU.Location = new System.Drawing.Point(18, 505);
            this.BGU.Name = "BGU";
            this.BGU.Size = new System.Drawing.Size(71, 22);
            this.BGU.TabIndex = 203;
            this.BGU.Text = "01/01/1999";
            this.BGU.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGu
            // 
            this.BGu.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.BGu.AutoSize = true;
            this.BGu.BackColor = System.Drawing.Color.Transparent;
            this.BGu.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGu.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGu.Location = new System.Drawing.Point(7, 532);
            this.BGu.Name = "BGu";
            this.BGu.Size = new System.Drawing.Size(78, 22);
            this.BGu.TabIndex = 204;
            this.BGu.Text = "09:45";
            this.BGu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGV
            // 
            this.BGV.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.BGV.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BGV.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGV.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.BGV.Location = new System.Drawing.Point(341, 44);
            this.BGV.Name = "BGV";
            this.BGV.ReadOnly = true;
            this.BGV.Size = new System.Drawing.Size(310, 22);
            this.BGV.TabIndex = 207;
            this.BGV.Text = "الفاتورة";
            // 
            // BGv
            // 
            this.BGv.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.BGv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BGv.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGv.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGv.Location = new System.Drawing.Point(100, 11);
            this.BGv.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.BGv.Name = "BGv";
            this.BGv.Size = new System.Drawing.Size(75, 22);
            this.BGv.TabIndex = 302;
            this.BGv.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BGW
            // 
            this.BGW.AutoSize = true;
            this.BGW.BackColor = System.Drawing.Color.Transparent;
            this.BGW.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGW.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGW.Location = new System.Drawing.Point(25, 14);
            this.BGW.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.BGW.Name = "BGW";
            this.BGW.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BGW.Size = new System.Drawing.Size(63, 22);
            this.BGW.TabIndex = 303;
            this.BGW.Text = "رقم الفاتورة";
            // 
            // BGw
            // 
            this.BGw.BackColor = System.Drawing.Color.Transparent;
            this.BGw.BackgroundImage = global::Belvivex.App.Properties.Resources.Up24x24;
            this.BGw.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BGw.FlatAppearance.BorderSize = 0;
            this.BGw.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BGw.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BGw.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BGw.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGw.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGw.Location = new System.Drawing.Point(11, 109);
            this.BGw.Name = "BGw";
            this.BGw.Size = new System.Drawing.Size(26, 27);
            this.BGw.TabIndex = 304;
            this.BGw.UseVisualStyleBackColor = false;
            // 
            // BGX
            // 
            this.BGX.BackColor = System.Drawing.Color.Transparent;
            this.BGX.BackgroundImage = global::Belvivex.App.Properties.Resources.Down24x24;
            this.BGX.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BGX.FlatAppearance.BorderSize = 0;
            this.BGX.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BGX.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BGX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BGX.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGX.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGX.Location = new System.Drawing.Point(43, 109);
            this.BGX.Margin = new System.Windows.Forms.Padding(0);
            this.BGX.Name = "BGX";
            this.BGX.Size = new System.Drawing.Size(26, 27);
            this.BGX.TabIndex = 305;
            this.BGX.UseVisualStyleBackColor = false;
            // 
            // BGx
            // 
            this.BGx.AllowUserToOrderColumns = true;
            this.BGx.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.BGx.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.BGx.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font(AppTheme.FontFamily, 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.BGx.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.BGx.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.BGx.DefaultCellStyle = dataGridViewCellStyle2;
            this.BGx.EnableHeadersVisualStyles = false;
            this.BGx.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGx.Location = new System.Drawing.Point(10, 139);
            this.BGx.Name = "BGx";
            this.BGx.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.BGx.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.BGx.RowHeadersWidth = 15;
            this.BGx.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.BGx.Size = new System.Drawing.Size(862, 359);
            this.BGx.TabIndex = 306;
            this.BGx.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            this.BGx.TotalRowFont = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGx.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGx.TotalRowHeight = 25;
            // 
            // BGY
            // 
            this.BGY.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.BGY.AutoSize = true;
            this.BGY.BackColor = System.Drawing.Color.Transparent;
            this.BGY.Enabled = false;
            this.BGY.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGY.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGY.Location = new System.Drawing.Point(610, 111);
            this.BGY.Name = "BGY";
            this.BGY.Size = new System.Drawing.Size(259, 26);
            this.BGY.TabIndex = 307;
            this.BGY.Text = "تحويل القيمة الى بضاعة تالفة تنعكس على الصندوق ";
            this.BGY.UseVisualStyleBackColor = false;
            // 
            // BGy
            // 
            this.BGy.AutoSize = true;
            this.BGy.BackColor = System.Drawing.Color.Transparent;
            this.BGy.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGy.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGy.Location = new System.Drawing.Point(39, 44);
            this.BGy.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.BGy.Name = "BGy";
            this.BGy.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BGy.Size = new System.Drawing.Size(52, 22);
            this.BGy.TabIndex = 308;
            this.BGy.Text = "الفاتورة";
            // 
            // Bga
            // 
            this.Bga.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.Bga.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Bga.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Bga.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Bga.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.Bga.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.Bga.IntegralHeight = false;
            this.Bga.ItemHeight = 19;
            this.Bga.Location = new System.Drawing.Point(100, 40);
            this.Bga.MaxDropDownItems = 15;
            this.Bga.Name = "Bga";
            this.Bga.Size = new System.Drawing.Size(235, 25);
            this.Bga.TabIndex = 309;
            // 
            // BGZ
            // 
            this.BGZ.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BGZ.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.BGZ.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGZ.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BGZ.Location = new System.Drawing.Point(91, 110);
            this.BGZ.Margin = new System.Windows.Forms.Padding(0);
            this.BGZ.MinimumSize = new System.Drawing.Size(310, 24);
            this.BGZ.Name = "BGZ";
            this.BGZ.Size = new System.Drawing.Size(483, 24);
            this.BGZ.TabIndex = 310;
            // 
            // BGz
            // 
            this.BGz.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.BGz.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.BGz.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BGz.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BGz.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.BGz.Location = new System.Drawing.Point(294, 532);
            this.BGz.Name = "BGz";
            this.BGz.ReadOnly = true;
            this.BGz.Size = new System.Drawing.Size(120, 22);
            this.BGz.TabIndex = 311;
            // 
            // BgA
            // 
            this.BgA.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.BgA.AutoSize = true;
            this.BgA.BackColor = System.Drawing.Color.Transparent;
            this.BgA.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BgA.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BgA.Location = new System.Drawing.Point(226, 532);
            this.BgA.Name = "BgA";
            this.BgA.Size = new System.Drawing.Size(67, 22);
            this.BgA.TabIndex = 312;
            this.BgA.Text = "09:45:22";
            this.BgA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BgB
            // 
            this.BgB.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.BgB.AutoSize = true;
            this.BgB.BackColor = System.Drawing.Color.Transparent;
            this.BgB.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.BgB.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BgB.Location = new System.Drawing.Point(420, 532);
            this.BgB.Name = "BgB";
            this.BgB.Size = new System.Drawing.Size(28, 22);
            this.BgB.TabIndex = 313;
            this.BgB.Text = "2:0";
            this.BgB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FrmAccDoc
            // 
            this.AcceptButton = this.BGR;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.BgB);
            this.Controls.Add(this.BGz);
            this.Controls.Add(this.BGT);
            this.Controls.Add(this.BGs);
            this.Controls.Add(this.BgA);
            this.Controls.Add(this.BGZ);
            this.Controls.Add(this.Bga);
            this.Controls.Add(this.BGy);
            this.Controls.Add(this.BGY);
            this.Controls.Add(this.BGx);
            this.Controls.Add(this.BGX);
            this.Controls.Add(this.BGw);
            this.Controls.Add(this.BGv);
            this.Controls.Add(this.BGW);
            this.Controls.Add(this.BGV);
            this.Controls.Add(this.BGu);
            this.Controls.Add(this.BGU);
            this.Controls.Add(this.BGt);
            this.Controls.Add(this.BGS);
            this.Controls.Add(this.BGr);
            this.Controls.Add(this.BGq);
            this.Controls.Add(this.BGR);
            this.Controls.Add(this.BGQ);
            this.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.MinimumFormSize = new System.Drawing.Size(900, 500);
            this.MinimumSize = new System.Drawing.Size(900, 500);
            this.Name = "BmI";
            this.Text = "مستندات الحسابات";
            ((System.ComponentModel.ISupportInitialize)(this.BGx)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
