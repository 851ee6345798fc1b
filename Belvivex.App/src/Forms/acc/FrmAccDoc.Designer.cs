using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmAccDoc : BaseForm
    {
        /// <summary>
        /// Enter presses _btnSave through AcceptButton; the grid's BeginInit/EndInit and suspended
        /// layout hold off setup until every property is assigned.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this._maskedTextDate = new System.Windows.Forms.MaskedTextBox();
            this._btnFromExcel = new System.Windows.Forms.Button();
            this._btnSave = new System.Windows.Forms.Button();
            this._tbDescription = new System.Windows.Forms.TextBox();
            this._label1 = new System.Windows.Forms.Label();
            this._lblTotalDebit = new System.Windows.Forms.Label();
            this._lblTotalCredit = new System.Windows.Forms.Label();
            this.btnDateDialog = new System.Windows.Forms.Button();
            this._label2 = new System.Windows.Forms.Label();
            this._label3 = new System.Windows.Forms.Label();
            this._textBox1 = new System.Windows.Forms.TextBox();
            this._tbDocNumCode = new System.Windows.Forms.TextBox();
            this._label4 = new System.Windows.Forms.Label();
            this._btnMoveUp = new System.Windows.Forms.Button();
            this._btnMoveDown = new System.Windows.Forms.Button();
            this._dataGridViewDetails = new Belvivex.App.Controls.DataGridViewTotals();
            this._cbNeedFixing = new System.Windows.Forms.CheckBox();
            this._label5 = new System.Windows.Forms.Label();
            this._comboBoxDocState = new Belvivex.App.Controls.CustomComboBox();
            this._toolbarDocDetails = new Belvivex.App.Controls.BaseToolbar();
            this._tbTotalDifference = new System.Windows.Forms.TextBox();
            this._label6 = new System.Windows.Forms.Label();
            this._lblDocDebitCreditWarning = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewDetails)).BeginInit();
            this.SuspendLayout();
            // 
            // BGQ
            // 
            this._maskedTextDate.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this._maskedTextDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this._maskedTextDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._maskedTextDate.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._maskedTextDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._maskedTextDate.Location = new System.Drawing.Point(797, 11);
            this._maskedTextDate.Mask = AppDataHelper.GetCurrentDate();
            this._maskedTextDate.Name = "BGQ";
            this._maskedTextDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._maskedTextDate.Size = new System.Drawing.Size(75, 22);
            this._maskedTextDate.TabIndex = 0;
            this._maskedTextDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BGq
            // 
            this._btnFromExcel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this._btnFromExcel.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this._btnFromExcel.FlatAppearance.BorderSize = 0;
            this._btnFromExcel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this._btnFromExcel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this._btnFromExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnFromExcel.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._btnFromExcel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._btnFromExcel.Location = new System.Drawing.Point(774, 521);
            this._btnFromExcel.Name = "BGq";
            this._btnFromExcel.Size = new System.Drawing.Size(98, 27);
            this._btnFromExcel.TabIndex = 4;
            this._btnFromExcel.Text = "إلغاء ( Esc  )";
            this._btnFromExcel.UseVisualStyleBackColor = false;
            // 
            // BGR
            // 
            this._btnSave.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this._btnSave.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this._btnSave.FlatAppearance.BorderSize = 0;
            this._btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this._btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this._btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnSave.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._btnSave.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._btnSave.Location = new System.Drawing.Point(661, 521);
            this._btnSave.Name = "BGR";
            this._btnSave.Size = new System.Drawing.Size(98, 27);
            this._btnSave.TabIndex = 3;
            this._btnSave.Text = "تسجيل ( F12 )";
            this._btnSave.UseVisualStyleBackColor = false;
            // 
            // BGr
            // 
            this._tbDescription.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this._tbDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this._tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._tbDescription.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._tbDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._tbDescription.Location = new System.Drawing.Point(100, 78);
            this._tbDescription.Name = "BGr";
            this._tbDescription.Size = new System.Drawing.Size(772, 22);
            this._tbDescription.TabIndex = 9;
            // 
            // BGS
            // 
            this._label1.AutoSize = true;
            this._label1.BackColor = System.Drawing.Color.Transparent;
            this._label1.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._label1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._label1.Location = new System.Drawing.Point(31, 78);
            this._label1.Name = "BGS";
            this._label1.Size = new System.Drawing.Size(58, 22);
            this._label1.TabIndex = 10;
            this._label1.Text = "الملاحظة";
            // 
            // BGs
            // 
            this._lblTotalDebit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._lblTotalDebit.BackColor = System.Drawing.Color.Transparent;
            this._lblTotalDebit.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._lblTotalDebit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._lblTotalDebit.Location = new System.Drawing.Point(91, 505);
            this._lblTotalDebit.Name = "BGs";
            this._lblTotalDebit.Size = new System.Drawing.Size(120, 20);
            this._lblTotalDebit.TabIndex = 13;
            this._lblTotalDebit.Text = "01/01/1999";
            this._lblTotalDebit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGT
            // 
            this._lblTotalCredit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._lblTotalCredit.BackColor = System.Drawing.Color.Transparent;
            this._lblTotalCredit.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._lblTotalCredit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._lblTotalCredit.Location = new System.Drawing.Point(91, 532);
            this._lblTotalCredit.Name = "BGT";
            this._lblTotalCredit.Size = new System.Drawing.Size(120, 20);
            this._lblTotalCredit.TabIndex = 14;
            this._lblTotalCredit.Text = "09:45";
            this._lblTotalCredit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGt
            // 
            this.btnDateDialog.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnDateDialog.BackColor = System.Drawing.Color.Transparent;
            this.btnDateDialog.BackgroundImage = global::Belvivex.App.Properties.Resources.Calendar24x24;
            this.btnDateDialog.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDateDialog.FlatAppearance.BorderSize = 0;
            this.btnDateDialog.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.btnDateDialog.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.btnDateDialog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDateDialog.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this.btnDateDialog.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.btnDateDialog.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnDateDialog.Location = new System.Drawing.Point(723, 10);
            this.btnDateDialog.Margin = new System.Windows.Forms.Padding(4);
            this.btnDateDialog.Name = "BGt";
            this.btnDateDialog.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDateDialog.Size = new System.Drawing.Size(67, 27);
            this.btnDateDialog.TabIndex = 202;
            this.btnDateDialog.Text = "اليوم";
            this.btnDateDialog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDateDialog.UseVisualStyleBackColor = false;
            // 
            // BGU
            // 
            this._label2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._label2.AutoSize = true;
            this._label2.BackColor = System.Drawing.Color.Transparent;
            this._label2.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._label2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._label2.Location = new System.Drawing.Point(18, 505);
            this._label2.Name = "BGU";
            this._label2.Size = new System.Drawing.Size(71, 22);
            this._label2.TabIndex = 203;
            this._label2.Text = "01/01/1999";
            this._label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGu
            // 
            this._label3.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._label3.AutoSize = true;
            this._label3.BackColor = System.Drawing.Color.Transparent;
            this._label3.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._label3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._label3.Location = new System.Drawing.Point(7, 532);
            this._label3.Name = "BGu";
            this._label3.Size = new System.Drawing.Size(78, 22);
            this._label3.TabIndex = 204;
            this._label3.Text = "09:45";
            this._label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BGV
            // 
            this._textBox1.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this._textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._textBox1.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._textBox1.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this._textBox1.Location = new System.Drawing.Point(341, 44);
            this._textBox1.Name = "BGV";
            this._textBox1.ReadOnly = true;
            this._textBox1.Size = new System.Drawing.Size(310, 22);
            this._textBox1.TabIndex = 207;
            this._textBox1.Text = "الفاتورة";
            // 
            // BGv
            // 
            this._tbDocNumCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this._tbDocNumCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._tbDocNumCode.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._tbDocNumCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._tbDocNumCode.Location = new System.Drawing.Point(100, 11);
            this._tbDocNumCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._tbDocNumCode.Name = "BGv";
            this._tbDocNumCode.Size = new System.Drawing.Size(75, 22);
            this._tbDocNumCode.TabIndex = 302;
            this._tbDocNumCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BGW
            // 
            this._label4.AutoSize = true;
            this._label4.BackColor = System.Drawing.Color.Transparent;
            this._label4.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._label4.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._label4.Location = new System.Drawing.Point(25, 14);
            this._label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._label4.Name = "BGW";
            this._label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._label4.Size = new System.Drawing.Size(63, 22);
            this._label4.TabIndex = 303;
            this._label4.Text = "رقم الفاتورة";
            // 
            // BGw
            // 
            this._btnMoveUp.BackColor = System.Drawing.Color.Transparent;
            this._btnMoveUp.BackgroundImage = global::Belvivex.App.Properties.Resources.Up24x24;
            this._btnMoveUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._btnMoveUp.FlatAppearance.BorderSize = 0;
            this._btnMoveUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this._btnMoveUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this._btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnMoveUp.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._btnMoveUp.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._btnMoveUp.Location = new System.Drawing.Point(11, 109);
            this._btnMoveUp.Name = "BGw";
            this._btnMoveUp.Size = new System.Drawing.Size(26, 27);
            this._btnMoveUp.TabIndex = 304;
            this._btnMoveUp.UseVisualStyleBackColor = false;
            // 
            // BGX
            // 
            this._btnMoveDown.BackColor = System.Drawing.Color.Transparent;
            this._btnMoveDown.BackgroundImage = global::Belvivex.App.Properties.Resources.Down24x24;
            this._btnMoveDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._btnMoveDown.FlatAppearance.BorderSize = 0;
            this._btnMoveDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this._btnMoveDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this._btnMoveDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnMoveDown.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._btnMoveDown.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._btnMoveDown.Location = new System.Drawing.Point(43, 109);
            this._btnMoveDown.Margin = new System.Windows.Forms.Padding(0);
            this._btnMoveDown.Name = "BGX";
            this._btnMoveDown.Size = new System.Drawing.Size(26, 27);
            this._btnMoveDown.TabIndex = 305;
            this._btnMoveDown.UseVisualStyleBackColor = false;
            // 
            // BGx
            // 
            this._dataGridViewDetails.AllowUserToOrderColumns = true;
            this._dataGridViewDetails.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this._dataGridViewDetails.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this._dataGridViewDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font(AppTheme.FontFamily, 8.28F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGridViewDetails.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._dataGridViewDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._dataGridViewDetails.DefaultCellStyle = dataGridViewCellStyle2;
            this._dataGridViewDetails.EnableHeadersVisualStyles = false;
            this._dataGridViewDetails.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._dataGridViewDetails.Location = new System.Drawing.Point(10, 139);
            this._dataGridViewDetails.Name = "BGx";
            this._dataGridViewDetails.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGridViewDetails.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this._dataGridViewDetails.RowHeadersWidth = 15;
            this._dataGridViewDetails.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._dataGridViewDetails.Size = new System.Drawing.Size(862, 359);
            this._dataGridViewDetails.TabIndex = 306;
            this._dataGridViewDetails.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            this._dataGridViewDetails.TotalRowFont = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._dataGridViewDetails.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._dataGridViewDetails.TotalRowHeight = 25;
            // 
            // BGY
            // 
            this._cbNeedFixing.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this._cbNeedFixing.AutoSize = true;
            this._cbNeedFixing.BackColor = System.Drawing.Color.Transparent;
            this._cbNeedFixing.Enabled = false;
            this._cbNeedFixing.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._cbNeedFixing.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._cbNeedFixing.Location = new System.Drawing.Point(610, 111);
            this._cbNeedFixing.Name = "BGY";
            this._cbNeedFixing.Size = new System.Drawing.Size(259, 26);
            this._cbNeedFixing.TabIndex = 307;
            this._cbNeedFixing.Text = "تحويل القيمة الى بضاعة تالفة تنعكس على الصندوق ";
            this._cbNeedFixing.UseVisualStyleBackColor = false;
            // 
            // BGy
            // 
            this._label5.AutoSize = true;
            this._label5.BackColor = System.Drawing.Color.Transparent;
            this._label5.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._label5.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._label5.Location = new System.Drawing.Point(39, 44);
            this._label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._label5.Name = "BGy";
            this._label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._label5.Size = new System.Drawing.Size(52, 22);
            this._label5.TabIndex = 308;
            this._label5.Text = "الفاتورة";
            // 
            // Bga
            // 
            this._comboBoxDocState.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this._comboBoxDocState.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._comboBoxDocState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxDocState.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._comboBoxDocState.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._comboBoxDocState.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._comboBoxDocState.IntegralHeight = false;
            this._comboBoxDocState.ItemHeight = 19;
            this._comboBoxDocState.Location = new System.Drawing.Point(100, 40);
            this._comboBoxDocState.MaxDropDownItems = 15;
            this._comboBoxDocState.Name = "Bga";
            this._comboBoxDocState.Size = new System.Drawing.Size(235, 25);
            this._comboBoxDocState.TabIndex = 309;
            // 
            // BGZ
            // 
            this._toolbarDocDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._toolbarDocDetails.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this._toolbarDocDetails.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._toolbarDocDetails.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._toolbarDocDetails.Location = new System.Drawing.Point(91, 110);
            this._toolbarDocDetails.Margin = new System.Windows.Forms.Padding(0);
            this._toolbarDocDetails.MinimumSize = new System.Drawing.Size(310, 24);
            this._toolbarDocDetails.Name = "BGZ";
            this._toolbarDocDetails.Size = new System.Drawing.Size(483, 24);
            this._toolbarDocDetails.TabIndex = 310;
            // 
            // BGz
            // 
            this._tbTotalDifference.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._tbTotalDifference.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this._tbTotalDifference.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._tbTotalDifference.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._tbTotalDifference.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this._tbTotalDifference.Location = new System.Drawing.Point(294, 532);
            this._tbTotalDifference.Name = "BGz";
            this._tbTotalDifference.ReadOnly = true;
            this._tbTotalDifference.Size = new System.Drawing.Size(120, 22);
            this._tbTotalDifference.TabIndex = 311;
            // 
            // BgA
            // 
            this._label6.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._label6.AutoSize = true;
            this._label6.BackColor = System.Drawing.Color.Transparent;
            this._label6.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._label6.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._label6.Location = new System.Drawing.Point(226, 532);
            this._label6.Name = "BgA";
            this._label6.Size = new System.Drawing.Size(67, 22);
            this._label6.TabIndex = 312;
            this._label6.Text = "09:45:22";
            this._label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BgB
            // 
            this._lblDocDebitCreditWarning.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._lblDocDebitCreditWarning.AutoSize = true;
            this._lblDocDebitCreditWarning.BackColor = System.Drawing.Color.Transparent;
            this._lblDocDebitCreditWarning.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F);
            this._lblDocDebitCreditWarning.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this._lblDocDebitCreditWarning.Location = new System.Drawing.Point(420, 532);
            this._lblDocDebitCreditWarning.Name = "BgB";
            this._lblDocDebitCreditWarning.Size = new System.Drawing.Size(28, 22);
            this._lblDocDebitCreditWarning.TabIndex = 313;
            this._lblDocDebitCreditWarning.Text = "2:0";
            this._lblDocDebitCreditWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FrmAccDoc
            // 
            this.AcceptButton = this._btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this._lblDocDebitCreditWarning);
            this.Controls.Add(this._tbTotalDifference);
            this.Controls.Add(this._lblTotalCredit);
            this.Controls.Add(this._lblTotalDebit);
            this.Controls.Add(this._label6);
            this.Controls.Add(this._toolbarDocDetails);
            this.Controls.Add(this._comboBoxDocState);
            this.Controls.Add(this._label5);
            this.Controls.Add(this._cbNeedFixing);
            this.Controls.Add(this._dataGridViewDetails);
            this.Controls.Add(this._btnMoveDown);
            this.Controls.Add(this._btnMoveUp);
            this.Controls.Add(this._tbDocNumCode);
            this.Controls.Add(this._label4);
            this.Controls.Add(this._textBox1);
            this.Controls.Add(this._label3);
            this.Controls.Add(this._label2);
            this.Controls.Add(this.btnDateDialog);
            this.Controls.Add(this._label1);
            this.Controls.Add(this._tbDescription);
            this.Controls.Add(this._btnFromExcel);
            this.Controls.Add(this._btnSave);
            this.Controls.Add(this._maskedTextDate);
            this.Font = new System.Drawing.Font(AppTheme.FontFamily, 9.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.MinimumFormSize = new System.Drawing.Size(900, 500);
            this.MinimumSize = new System.Drawing.Size(900, 500);
            this.Name = "BmI";
            this.Text = "مستندات الحسابات";
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewDetails)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
