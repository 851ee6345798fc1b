using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Properties;
using Belvivex.App.ViewModels.Acc;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Forms.Acc.AccDocTemplate
{
    public partial class FrmAccDocTemplate : BaseForm
    {
        #region OnFormLoad

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancel comes before Dispose. A failure in either is logged and not rethrown, so
            // base.OnFormClosing still runs and the close goes ahead.
            try { BJM.Cancel(); BJM.Dispose(); }
            catch (Exception ex) { AppLogger.LogError(ex, ela.jfo.BQL()); }
            base.OnFormClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Recentering applies only in the Normal state, so a maximized or minimized form keeps
            // its placement. StartPosition must be Manual or the Location set below is not
            // honored. Example: a working area of 1920×1040 at (0,0) and a 900×517 form give
            // (1920-900)/2 = 510 and (1040-517)/2 = 261, using integer division.
            if (WindowState != FormWindowState.Normal) return;
            StartPosition = FormStartPosition.Manual;
            Rectangle workingArea = Screen.FromControl(this).WorkingArea;
            Location = new Point(
                workingArea.Left + (workingArea.Width - Width) / 2,
                workingArea.Top + (workingArea.Height - Height) / 2);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Managed members are released only when disposing is true. The finalizer path leaves
            // them alone.
            if (disposing && BJm != null)
            {
                BJm.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Layout is suspended and the grid is wrapped in BeginInit/EndInit so its settings apply
        /// as one batch. With Dpi scaling at 96, the sizes here are scaled up on higher-DPI
        /// screens.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new(), dataGridViewCellStyle2 = new(), dataGridViewCellStyle3 = new();
            BJN = new BaseToolbar();
            BJn = new Label();
            BJO = new TextBox();
            BJo = new CheckBox();
            BJP = new Label();
            BJp = new CustomComboBox();
            BJQ = new Label();
            BJq = new TextBox();
            BJR = new Button();
            BJr = new Button();
            BJS = new DataGridViewTotals();
            BJs = new Button();
            BJT = new Button();
            ((System.ComponentModel.ISupportInitialize)BJS).BeginInit();
            SuspendLayout();
            BJN.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            BJN.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BJN.BackColor = Color.FromArgb(235, 242, 244);
            BJN.Font = new Font(ela.jfo.aq(), 9.2F);
            BJN.ForeColor = Color.FromArgb(26, 46, 53);
            BJN.Location = new Point(84, 124);
            BJN.Margin = new Padding(0, 0, 0, 0);
            BJN.MinimumSize = new Size(310, 24);
            BJN.Name = ela.jfo.YO();
            BJN.Size = new Size(788, 24);
            BJN.TabIndex = 0;
            BJn.AutoSize = true;
            BJn.BackColor = Color.Transparent;
            BJn.Font = new Font(ela.jfo.aq(), 9.2F);
            BJn.ForeColor = Color.FromArgb(26, 46, 53);
            BJn.Location = new Point(14, 16);
            BJn.Name = ela.jfo.BQl();
            BJn.Size = new Size(64, 22);
            BJn.TabIndex = 1;
            BJn.Text = ela.jfo.BQM();
            BJO.BackColor = Color.FromArgb(255, 255, 255);
            BJO.BorderStyle = BorderStyle.None;
            BJO.Font = new Font(ela.jfo.aq(), 9.2F);
            BJO.ForeColor = Color.FromArgb(26, 46, 53);
            BJO.Location = new Point(84, 16);
            BJO.MaxLength = 200;
            BJO.Name = ela.jfo.ahf();
            BJO.Size = new Size(300, 22);
            BJO.TabIndex = 1;
            BJo.AutoSize = true;
            BJo.BackColor = Color.Transparent;
            BJo.Checked = true;
            BJo.CheckState = CheckState.Checked;
            BJo.Font = new Font(ela.jfo.aq(), 9.2F);
            BJo.ForeColor = Color.FromArgb(26, 46, 53);
            BJo.Location = new Point(401, 14);
            BJo.Name = ela.jfo.aFm();
            BJo.Size = new Size(53, 26);
            BJo.TabIndex = 2;
            BJo.Text = ela.jfo.BAe();
            BJo.UseVisualStyleBackColor = false;
            BJP.AutoSize = true;
            BJP.BackColor = Color.Transparent;
            BJP.Font = new Font(ela.jfo.aq(), 9.2F);
            BJP.ForeColor = Color.FromArgb(26, 46, 53);
            BJP.Location = new Point(26, 50);
            BJP.Name = ela.jfo.BQm();
            BJP.Size = new Size(52, 22);
            BJP.TabIndex = 3;
            BJP.Text = ela.jfo.ajL();
            BJp.BackColor = Color.FromArgb(168, 203, 216);
            BJp.DrawMode = DrawMode.OwnerDrawFixed;
            BJp.DropDownStyle = ComboBoxStyle.DropDownList;
            BJp.FlatStyle = FlatStyle.Flat;
            BJp.Font = new Font(ela.jfo.aq(), 9.2F);
            BJp.ForeColor = Color.FromArgb(26, 46, 53);
            BJp.IntegralHeight = false;
            BJp.ItemHeight = 19;
            BJp.Location = new Point(84, 50);
            BJp.MaxDropDownItems = 15;
            BJp.Name = ela.jfo.Bnd();
            BJp.Size = new Size(235, 25);
            BJp.TabIndex = 3;
            BJQ.AutoSize = true;
            BJQ.BackColor = Color.Transparent;
            BJQ.Font = new Font(ela.jfo.aq(), 9.2F);
            BJQ.ForeColor = Color.FromArgb(26, 46, 53);
            BJQ.Location = new Point(44, 89);
            BJQ.Name = ela.jfo.BQN();
            BJQ.Size = new Size(34, 22);
            BJQ.TabIndex = 5;
            BJQ.Text = ela.jfo.apd();
            BJq.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            BJq.BackColor = Color.FromArgb(255, 255, 255);
            BJq.BorderStyle = BorderStyle.None;
            BJq.Font = new Font(ela.jfo.aq(), 9.2F);
            BJq.ForeColor = Color.FromArgb(26, 46, 53);
            BJq.Location = new Point(84, 89);
            BJq.MaxLength = 500;
            BJq.Name = ela.jfo.aar();
            BJq.Size = new Size(788, 22);
            BJq.TabIndex = 4;
            BJR.BackColor = Color.Transparent;
            BJR.BackgroundImage = Resources.Up24x24;
            BJR.BackgroundImageLayout = ImageLayout.None;
            BJR.FlatAppearance.BorderSize = 0;
            BJR.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BJR.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BJR.FlatStyle = FlatStyle.Flat;
            BJR.Font = new Font(ela.jfo.aq(), 9.2F);
            BJR.ForeColor = Color.FromArgb(26, 46, 53);
            BJR.Location = new Point(11, 124);
            BJR.Name = ela.jfo.aIT();
            BJR.Size = new Size(26, 27);
            BJR.TabIndex = 5;
            BJR.UseVisualStyleBackColor = false;
            BJr.BackColor = Color.Transparent;
            BJr.BackgroundImage = Resources.Down24x24;
            BJr.BackgroundImageLayout = ImageLayout.None;
            BJr.FlatAppearance.BorderSize = 0;
            BJr.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BJr.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BJr.FlatStyle = FlatStyle.Flat;
            BJr.Font = new Font(ela.jfo.aq(), 9.2F);
            BJr.ForeColor = Color.FromArgb(26, 46, 53);
            BJr.Location = new Point(43, 124);
            BJr.Margin = new Padding(0, 0, 0, 0);
            BJr.Name = ela.jfo.aIs();
            BJr.Size = new Size(26, 27);
            BJr.TabIndex = 6;
            BJr.UseVisualStyleBackColor = false;
            BJS.AllowUserToOrderColumns = true;
            BJS.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BJS.BackgroundColor = Color.FromArgb(168, 203, 216);
            BJS.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new Font(ela.jfo.aq(), 8.28F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            BJS.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            BJS.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            BJS.DefaultCellStyle = dataGridViewCellStyle2;
            BJS.EnableHeadersVisualStyles = false;
            BJS.Font = new Font(ela.jfo.aq(), 9.2F);
            BJS.Location = new Point(10, 154);
            BJS.Name = ela.jfo.aia();
            BJS.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            BJS.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            BJS.RowHeadersWidth = 15;
            BJS.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            BJS.Size = new Size(862, 315);
            BJS.TabIndex = 7;
            BJS.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            BJS.TotalRowFont = new Font(ela.jfo.aq(), 9.2F);
            BJS.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            BJS.TotalRowHeight = 25;
            BJs.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BJs.BackColor = Color.FromArgb(168, 203, 216);
            BJs.FlatAppearance.BorderSize = 0;
            BJs.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BJs.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BJs.FlatStyle = FlatStyle.Flat;
            BJs.Font = new Font(ela.jfo.aq(), 9.2F);
            BJs.ForeColor = Color.FromArgb(26, 46, 53);
            BJs.Location = new Point(661, 480);
            BJs.Name = ela.jfo.lU();
            BJs.Size = new Size(98, 27);
            BJs.TabIndex = 8;
            BJs.Text = ela.jfo.aFK();
            BJs.UseVisualStyleBackColor = false;
            BJT.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BJT.BackColor = Color.FromArgb(168, 203, 216);
            BJT.FlatAppearance.BorderSize = 0;
            BJT.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BJT.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BJT.FlatStyle = FlatStyle.Flat;
            BJT.Font = new Font(ela.jfo.aq(), 9.2F);
            BJT.ForeColor = Color.FromArgb(26, 46, 53);
            BJT.Location = new Point(774, 480);
            BJT.Name = ela.jfo.Xh();
            BJT.Size = new Size(98, 27);
            BJT.TabIndex = 9;
            BJT.Text = ela.jfo.Om();
            BJT.UseVisualStyleBackColor = false;
            AcceptButton = BJs;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(884, 517);
            Controls.Add(BJT);
            Controls.Add(BJs);
            Controls.Add(BJS);
            Controls.Add(BJr);
            Controls.Add(BJR);
            Controls.Add(BJq);
            Controls.Add(BJQ);
            Controls.Add(BJp);
            Controls.Add(BJP);
            Controls.Add(BJo);
            Controls.Add(BJO);
            Controls.Add(BJn);
            Controls.Add(BJN);
            Font = new Font(ela.jfo.aq(), 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = ela.jfo.BQn();
            Text = ela.jfo.BQO();
            ((System.ComponentModel.ISupportInitialize)BJS).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Event Handlers

        private void OnFrmAccDocTemplateLoad(object s, EventArgs t)
        {
            EventHandlerExtensions.RunSafe<bool>(() => LoadFormAsync(), ela.jfo.lU());
        }

        private Task<bool> LoadFormAsync()
        {
            return k();
        }

        /// <summary>
        /// Code and memo edits both run m().
        /// </summary>
        private void OnEditCodeTextChanged(object s, EventArgs t)
        {
            m();
        }

        private void OnDataGridViewCellValueChanged(object s, DataGridViewCellEventArgs t)
        {
            this.A(t);
        }

        private void OnBtnClearClick(object s, EventArgs t)
        {
            h();
        }

        private void OnBtnMinusRowsClick(object s, EventArgs t)
        {
            I();
        }

        private void OnBtnPlusRowsClick(object s, EventArgs t)
        {
            M();
        }

        private void OnBtnAddClick(object s, EventArgs t)
        {
            EventHandlerExtensions.RunSafe(() => AddAsync(), ela.jfo.aKL());
        }

        private Task AddAsync()
        {
            return F();
        }

        private void OnBtnDeleteClick(object s, EventArgs t)
        {
            EventHandlerExtensions.RunSafe(() => DeleteAsync(), ela.jfo.aij());
        }

        private Task DeleteAsync()
        {
            return f();
        }

        private void OnBtnSaveClick(object s, EventArgs t)
        {
            EventHandlerExtensions.RunSafe(() => SaveAsync(), ela.jfo.aKM());
        }

        private Task SaveAsync()
        {
            return G();
        }

        private void OnGridEditorGotFocus(object s, EventArgs t)
        {
            J();
        }

        private void OnGridEditorLeave(object s, EventArgs t)
        {
            EventHandlerExtensions.RunSafe(() => GridEditorLeaveAsync(), ela.jfo.BnG());
        }

        private Task GridEditorLeaveAsync()
        {
            return j();
        }

        private void OnBtnExportClick(object s, EventArgs t)
        {
            H();
        }

        private void OnBtnPreviewClick(object s, EventArgs t)
        {
            g();
        }

        private void OnBtnImportClick(object s, EventArgs t)
        {
            EventHandlerExtensions.RunSafe(() => ImportAsync(), ela.jfo.aiT());
        }

        private Task ImportAsync()
        {
            return d();
        }

        private void OnBtnDocPreviewClick(object s, EventArgs t)
        {
            EventHandlerExtensions.RunSafe(() => PrintAsync(), ela.jfo.akS());
        }

        private Task PrintAsync()
        {
            return E();
        }

        private void OnBtnChecklistsClick(object s, EventArgs t)
        {
            e();
        }

        private void OnEditMemoTextChanged(object s, EventArgs t)
        {
            m();
        }

        #endregion

        #region Validation

        private bool IsDetailValid(AccDocTemplateDetailEditViewModel t)
        {
            return this.A(t, BJl);
        }

        #endregion

        private Task PrintInternalAsync()
        {
            return E();
        }

        private Task DeleteInternalAsync()
        {
            return f();
        }

        private Task GridEditorLeaveInternalAsync()
        {
            return j();
        }

        private Task SaveInternalAsync()
        {
            return G();
        }
    }
}
