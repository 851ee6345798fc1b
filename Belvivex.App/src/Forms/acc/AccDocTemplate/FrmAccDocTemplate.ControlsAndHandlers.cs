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
            // Only cancelled here: Dispose (FrmAccDocTemplate.Designer.cs) cancels and disposes it. A
            // failure is logged and not rethrown, so base.OnFormClosing still runs and the close goes ahead.
            try { _cts.Cancel(); }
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

#if DUPLICATE_MEMBER // taken out: Dispose stands fuller in FrmAccDocTemplate.Designer.cs (also cancels _cts)
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Managed members are released only when disposing is true. The finalizer path leaves
            // them alone.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
#endif

        #region Designer Generated Code

        /// <summary>
        /// Layout is suspended and the grid is wrapped in BeginInit/EndInit so its settings apply
        /// as one batch. With Dpi scaling at 96, the sizes here are scaled up on higher-DPI
        /// screens.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new(), dataGridViewCellStyle2 = new(), dataGridViewCellStyle3 = new();
            BtnMain = new BaseToolbar();
            LblTitle = new Label();
            TxtTitle = new TextBox();
            ChkIsActive = new CheckBox();
            LblDocType = new Label();
            CmbDocType = new CustomComboBox();
            LblDescription = new Label();
            TxtDescription = new TextBox();
            BtnMoveUp = new Button();
            BtnMoveDown = new Button();
            GrdDetail = new DataGridViewTotals();
            BtnAdd = new Button();
            BtnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)GrdDetail).BeginInit();
            SuspendLayout();
            BtnMain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            BtnMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BtnMain.BackColor = Color.FromArgb(235, 242, 244);
            BtnMain.Font = new Font(ela.jfo.aq(), 9.2F);
            BtnMain.ForeColor = Color.FromArgb(26, 46, 53);
            BtnMain.Location = new Point(84, 124);
            BtnMain.Margin = new Padding(0, 0, 0, 0);
            BtnMain.MinimumSize = new Size(310, 24);
            BtnMain.Name = ela.jfo.YO();
            BtnMain.Size = new Size(788, 24);
            BtnMain.TabIndex = 0;
            LblTitle.AutoSize = true;
            LblTitle.BackColor = Color.Transparent;
            LblTitle.Font = new Font(ela.jfo.aq(), 9.2F);
            LblTitle.ForeColor = Color.FromArgb(26, 46, 53);
            LblTitle.Location = new Point(14, 16);
            LblTitle.Name = ela.jfo.BQl();
            LblTitle.Size = new Size(64, 22);
            LblTitle.TabIndex = 1;
            LblTitle.Text = ela.jfo.BQM();
            TxtTitle.BackColor = Color.FromArgb(255, 255, 255);
            TxtTitle.BorderStyle = BorderStyle.None;
            TxtTitle.Font = new Font(ela.jfo.aq(), 9.2F);
            TxtTitle.ForeColor = Color.FromArgb(26, 46, 53);
            TxtTitle.Location = new Point(84, 16);
            TxtTitle.MaxLength = 200;
            TxtTitle.Name = ela.jfo.ahf();
            TxtTitle.Size = new Size(300, 22);
            TxtTitle.TabIndex = 1;
            ChkIsActive.AutoSize = true;
            ChkIsActive.BackColor = Color.Transparent;
            ChkIsActive.Checked = true;
            ChkIsActive.CheckState = CheckState.Checked;
            ChkIsActive.Font = new Font(ela.jfo.aq(), 9.2F);
            ChkIsActive.ForeColor = Color.FromArgb(26, 46, 53);
            ChkIsActive.Location = new Point(401, 14);
            ChkIsActive.Name = ela.jfo.aFm();
            ChkIsActive.Size = new Size(53, 26);
            ChkIsActive.TabIndex = 2;
            ChkIsActive.Text = ela.jfo.BAe();
            ChkIsActive.UseVisualStyleBackColor = false;
            LblDocType.AutoSize = true;
            LblDocType.BackColor = Color.Transparent;
            LblDocType.Font = new Font(ela.jfo.aq(), 9.2F);
            LblDocType.ForeColor = Color.FromArgb(26, 46, 53);
            LblDocType.Location = new Point(26, 50);
            LblDocType.Name = ela.jfo.BQm();
            LblDocType.Size = new Size(52, 22);
            LblDocType.TabIndex = 3;
            LblDocType.Text = ela.jfo.ajL();
            CmbDocType.BackColor = Color.FromArgb(168, 203, 216);
            CmbDocType.DrawMode = DrawMode.OwnerDrawFixed;
            CmbDocType.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbDocType.FlatStyle = FlatStyle.Flat;
            CmbDocType.Font = new Font(ela.jfo.aq(), 9.2F);
            CmbDocType.ForeColor = Color.FromArgb(26, 46, 53);
            CmbDocType.IntegralHeight = false;
            CmbDocType.ItemHeight = 19;
            CmbDocType.Location = new Point(84, 50);
            CmbDocType.MaxDropDownItems = 15;
            CmbDocType.Name = ela.jfo.Bnd();
            CmbDocType.Size = new Size(235, 25);
            CmbDocType.TabIndex = 3;
            LblDescription.AutoSize = true;
            LblDescription.BackColor = Color.Transparent;
            LblDescription.Font = new Font(ela.jfo.aq(), 9.2F);
            LblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            LblDescription.Location = new Point(44, 89);
            LblDescription.Name = ela.jfo.BQN();
            LblDescription.Size = new Size(34, 22);
            LblDescription.TabIndex = 5;
            LblDescription.Text = ela.jfo.apd();
            TxtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtDescription.BackColor = Color.FromArgb(255, 255, 255);
            TxtDescription.BorderStyle = BorderStyle.None;
            TxtDescription.Font = new Font(ela.jfo.aq(), 9.2F);
            TxtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            TxtDescription.Location = new Point(84, 89);
            TxtDescription.MaxLength = 500;
            TxtDescription.Name = ela.jfo.aar();
            TxtDescription.Size = new Size(788, 22);
            TxtDescription.TabIndex = 4;
            BtnMoveUp.BackColor = Color.Transparent;
            BtnMoveUp.BackgroundImage = Properties.Resources.Up24x24;
            BtnMoveUp.BackgroundImageLayout = ImageLayout.None;
            BtnMoveUp.FlatAppearance.BorderSize = 0;
            BtnMoveUp.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnMoveUp.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnMoveUp.FlatStyle = FlatStyle.Flat;
            BtnMoveUp.Font = new Font(ela.jfo.aq(), 9.2F);
            BtnMoveUp.ForeColor = Color.FromArgb(26, 46, 53);
            BtnMoveUp.Location = new Point(11, 124);
            BtnMoveUp.Name = ela.jfo.aIT();
            BtnMoveUp.Size = new Size(26, 27);
            BtnMoveUp.TabIndex = 5;
            BtnMoveUp.UseVisualStyleBackColor = false;
            BtnMoveDown.BackColor = Color.Transparent;
            BtnMoveDown.BackgroundImage = Properties.Resources.Down24x24;
            BtnMoveDown.BackgroundImageLayout = ImageLayout.None;
            BtnMoveDown.FlatAppearance.BorderSize = 0;
            BtnMoveDown.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnMoveDown.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnMoveDown.FlatStyle = FlatStyle.Flat;
            BtnMoveDown.Font = new Font(ela.jfo.aq(), 9.2F);
            BtnMoveDown.ForeColor = Color.FromArgb(26, 46, 53);
            BtnMoveDown.Location = new Point(43, 124);
            BtnMoveDown.Margin = new Padding(0, 0, 0, 0);
            BtnMoveDown.Name = ela.jfo.aIs();
            BtnMoveDown.Size = new Size(26, 27);
            BtnMoveDown.TabIndex = 6;
            BtnMoveDown.UseVisualStyleBackColor = false;
            GrdDetail.AllowUserToOrderColumns = true;
            GrdDetail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            GrdDetail.BackgroundColor = Color.FromArgb(168, 203, 216);
            GrdDetail.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new Font(ela.jfo.aq(), 8.28F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            GrdDetail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            GrdDetail.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle2.Font = new Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(115, 206, 225);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            GrdDetail.DefaultCellStyle = dataGridViewCellStyle2;
            GrdDetail.EnableHeadersVisualStyles = false;
            GrdDetail.Font = new Font(ela.jfo.aq(), 9.2F);
            GrdDetail.Location = new Point(10, 154);
            GrdDetail.Name = ela.jfo.aia();
            GrdDetail.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle3.Font = new Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            GrdDetail.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            GrdDetail.RowHeadersWidth = 15;
            GrdDetail.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            GrdDetail.Size = new Size(862, 315);
            GrdDetail.TabIndex = 7;
            GrdDetail.TotalRowBackColor = Color.FromArgb(106, 168, 177);
            GrdDetail.TotalRowFont = new Font(ela.jfo.aq(), 9.2F);
            GrdDetail.TotalRowForeColor = Color.FromArgb(26, 46, 53);
            GrdDetail.TotalRowHeight = 25;
            BtnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnAdd.BackColor = Color.FromArgb(168, 203, 216);
            BtnAdd.FlatAppearance.BorderSize = 0;
            BtnAdd.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnAdd.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnAdd.FlatStyle = FlatStyle.Flat;
            BtnAdd.Font = new Font(ela.jfo.aq(), 9.2F);
            BtnAdd.ForeColor = Color.FromArgb(26, 46, 53);
            BtnAdd.Location = new Point(661, 480);
            BtnAdd.Name = ela.jfo.lU();
            BtnAdd.Size = new Size(98, 27);
            BtnAdd.TabIndex = 8;
            BtnAdd.Text = ela.jfo.aFK();
            BtnAdd.UseVisualStyleBackColor = false;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnCancel.BackColor = Color.FromArgb(168, 203, 216);
            BtnCancel.FlatAppearance.BorderSize = 0;
            BtnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnCancel.FlatStyle = FlatStyle.Flat;
            BtnCancel.Font = new Font(ela.jfo.aq(), 9.2F);
            BtnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            BtnCancel.Location = new Point(774, 480);
            BtnCancel.Name = ela.jfo.Xh();
            BtnCancel.Size = new Size(98, 27);
            BtnCancel.TabIndex = 9;
            BtnCancel.Text = ela.jfo.Om();
            BtnCancel.UseVisualStyleBackColor = false;
            AcceptButton = BtnAdd;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(884, 517);
            Controls.Add(BtnCancel);
            Controls.Add(BtnAdd);
            Controls.Add(GrdDetail);
            Controls.Add(BtnMoveDown);
            Controls.Add(BtnMoveUp);
            Controls.Add(TxtDescription);
            Controls.Add(LblDescription);
            Controls.Add(CmbDocType);
            Controls.Add(LblDocType);
            Controls.Add(ChkIsActive);
            Controls.Add(TxtTitle);
            Controls.Add(LblTitle);
            Controls.Add(BtnMain);
            Font = new Font(ela.jfo.aq(), 9.2F, FontStyle.Regular, GraphicsUnit.Point, 178);
            MinimumFormSize = new Size(900, 500);
            MinimumSize = new Size(900, 500);
            Name = ela.jfo.BQn();
            Text = ela.jfo.BQO();
            ((System.ComponentModel.ISupportInitialize)GrdDetail).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

#if DUPLICATE_MEMBER // taken out: handlers of another version of this form; they hand on to members this form does not have (k, m, F, G ...); the jobs stand in FrmAccDocTemplate.cs (SaveTemplateAsync, TxtUp/TxtDown, PasteFromClipboard ...)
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
            return this.A(t, _currentSearch);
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
#endif
    }
}
