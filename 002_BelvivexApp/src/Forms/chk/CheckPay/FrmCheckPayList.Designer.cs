namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPayList : Belvivex.App.Forms.Common.BaseForm
    {
        private void InitializeComponent()
        {
            BFT = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            BFt = new Belvivex.App.Controls.DataGridViewTotals();
            BFU = new Belvivex.App.Controls.BaseToolbar();
            BFu = new System.Windows.Forms.Panel();
            Bfa = new System.Windows.Forms.Button();
            BfA = new System.Windows.Forms.Button();
            BFz = new System.Windows.Forms.Button();
            BFy = new System.Windows.Forms.Button();
            BFV = new System.Windows.Forms.Label();
            BFv = new System.Windows.Forms.MaskedTextBox();
            BFW = new System.Windows.Forms.Label();
            BFw = new System.Windows.Forms.MaskedTextBox();
            BFX = new System.Windows.Forms.Label();
            BFx = new System.Windows.Forms.Button();
            BFY = new System.Windows.Forms.Button();
            BFZ = new System.Windows.Forms.ToolTip(BFT);
            ((System.ComponentModel.ISupportInitialize)BFt).BeginInit();
            BFu.SuspendLayout();
            SuspendLayout();
            BFt.AllowUserToAddRows = false;
            BFt.AllowUserToOrderColumns = true;
            BFt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            BFt.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            BFt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            columnHeaderStyle.Font = new System.Drawing.Font(ela.jfo.cX(), 10f, System.Drawing.FontStyle.Bold);
            columnHeaderStyle.ForeColor = System.Drawing.Color.White;
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            BFt.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            BFt.ColumnHeadersHeight = 32;
            BFt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            defaultCellStyle.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            BFt.DefaultCellStyle = defaultCellStyle;
            BFt.EnableHeadersVisualStyles = false;
            BFt.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFt.Location = new System.Drawing.Point(0, 58);
            BFt.Name = ela.jfo.aia();
            BFt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            rowHeaderStyle.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            rowHeaderStyle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            rowHeaderStyle.ForeColor = System.Drawing.Color.White;
            rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            BFt.RowHeadersDefaultCellStyle = rowHeaderStyle;
            BFt.RowHeadersWidth = 20;
            BFt.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            BFt.Size = new System.Drawing.Size(934, 438);
            BFt.TabIndex = 13;
            BFt.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            BFt.TotalRowFont = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFt.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFt.TotalRowHeight = 25;
            BFt.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.A);
            BFU.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BFU.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            BFU.Dock = System.Windows.Forms.DockStyle.Top;
            BFU.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFU.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFU.Location = new System.Drawing.Point(0, 0);
            BFU.Margin = new System.Windows.Forms.Padding(0);
            BFU.MinimumSize = new System.Drawing.Size(200, 24);
            BFU.Name = ela.jfo.YO();
            BFU.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            BFU.Size = new System.Drawing.Size(934, 26);
            BFU.TabIndex = 14;
            BFu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            BFu.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            BFu.Controls.Add(Bfa);
            BFu.Controls.Add(BfA);
            BFu.Controls.Add(BFz);
            BFu.Controls.Add(BFy);
            BFu.Controls.Add(BFV);
            BFu.Controls.Add(BFv);
            BFu.Controls.Add(BFW);
            BFu.Controls.Add(BFw);
            BFu.Controls.Add(BFX);
            BFu.Controls.Add(BFx);
            BFu.Controls.Add(BFY);
            BFu.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFu.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFu.Location = new System.Drawing.Point(0, 30);
            BFu.Name = ela.jfo.ku();
            BFu.Size = new System.Drawing.Size(934, 28);
            BFu.TabIndex = 15;
            Bfa.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            Bfa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Bfa.BackColor = System.Drawing.Color.Transparent;
            Bfa.BackgroundImage = Belvivex.App.Properties.Resources.BallGray24x24;
            Bfa.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            Bfa.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            Bfa.FlatAppearance.BorderSize = 0;
            Bfa.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Bfa.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            Bfa.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            Bfa.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            Bfa.Location = new System.Drawing.Point(487, 1);
            Bfa.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            Bfa.Name = ela.jfo.BmK();
            Bfa.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            Bfa.RightToLeft = System.Windows.Forms.RightToLeft.No;
            Bfa.Size = new System.Drawing.Size(68, 24);
            Bfa.TabIndex = 40;
            Bfa.Text = ela.jfo.YX();
            Bfa.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            Bfa.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            Bfa.UseVisualStyleBackColor = false;
            Bfa.Click += new System.EventHandler(C);
            BfA.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BfA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BfA.BackColor = System.Drawing.Color.Transparent;
            BfA.BackgroundImage = Belvivex.App.Properties.Resources.BallRed24x24;
            BfA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            BfA.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            BfA.FlatAppearance.BorderSize = 0;
            BfA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            BfA.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BfA.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BfA.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            BfA.Location = new System.Drawing.Point(707, 1);
            BfA.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            BfA.Name = ela.jfo.Bmk();
            BfA.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            BfA.RightToLeft = System.Windows.Forms.RightToLeft.No;
            BfA.Size = new System.Drawing.Size(108, 24);
            BfA.TabIndex = 39;
            BfA.Text = ela.jfo.BmL();
            BfA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            BfA.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            BfA.UseVisualStyleBackColor = false;
            BfA.Click += new System.EventHandler(b);
            BFz.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFz.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BFz.BackColor = System.Drawing.Color.Transparent;
            BFz.BackgroundImage = Belvivex.App.Properties.Resources.BallYellow24x24;
            BFz.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            BFz.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            BFz.FlatAppearance.BorderSize = 0;
            BFz.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            BFz.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFz.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFz.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            BFz.Location = new System.Drawing.Point(565, 1);
            BFz.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            BFz.Name = ela.jfo.Bml();
            BFz.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            BFz.RightToLeft = System.Windows.Forms.RightToLeft.No;
            BFz.Size = new System.Drawing.Size(132, 24);
            BFz.TabIndex = 38;
            BFz.Text = ela.jfo.Bli();
            BFz.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            BFz.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            BFz.UseVisualStyleBackColor = false;
            BFz.Click += new System.EventHandler(B);
            BFy.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BFy.BackColor = System.Drawing.Color.Transparent;
            BFy.BackgroundImage = Belvivex.App.Properties.Resources.BallGreen24x24;
            BFy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            BFy.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            BFy.FlatAppearance.BorderSize = 0;
            BFy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            BFy.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFy.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFy.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            BFy.Location = new System.Drawing.Point(825, 1);
            BFy.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            BFy.Name = ela.jfo.BmM();
            BFy.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            BFy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            BFy.Size = new System.Drawing.Size(95, 24);
            BFy.TabIndex = 37;
            BFy.Text = ela.jfo.Bmm();
            BFy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            BFy.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            BFy.UseVisualStyleBackColor = false;
            BFy.Click += new System.EventHandler(a);
            BFV.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFV.AutoSize = true;
            BFV.BackColor = System.Drawing.Color.Transparent;
            BFV.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFV.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFV.Location = new System.Drawing.Point(2293, 7);
            BFV.Name = ela.jfo.adZ();
            BFV.Size = new System.Drawing.Size(60, 16);
            BFV.TabIndex = 15;
            BFV.Text = ela.jfo.BmN();
            BFv.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFv.BackColor = System.Drawing.SystemColors.Window;
            BFv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            BFv.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFv.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFv.Location = new System.Drawing.Point(2362, 4);
            BFv.Mask = ela.jfo.ll();
            BFv.Name = ela.jfo.lO();
            BFv.RightToLeft = System.Windows.Forms.RightToLeft.No;
            BFv.Size = new System.Drawing.Size(75, 16);
            BFv.TabIndex = 5;
            BFv.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            BFW.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFW.AutoSize = true;
            BFW.BackColor = System.Drawing.Color.Transparent;
            BFW.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFW.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFW.Location = new System.Drawing.Point(2594, 7);
            BFW.Name = ela.jfo.rq();
            BFW.Size = new System.Drawing.Size(15, 16);
            BFW.TabIndex = 0;
            BFW.Text = ela.jfo.lL();
            BFw.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFw.BackColor = System.Drawing.SystemColors.Window;
            BFw.BorderStyle = System.Windows.Forms.BorderStyle.None;
            BFw.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFw.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFw.Location = new System.Drawing.Point(2492, 4);
            BFw.Mask = ela.jfo.ll();
            BFw.Name = ela.jfo.lM();
            BFw.RightToLeft = System.Windows.Forms.RightToLeft.No;
            BFw.Size = new System.Drawing.Size(75, 16);
            BFw.TabIndex = 1;
            BFw.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            BFX.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFX.AutoSize = true;
            BFX.BackColor = System.Drawing.Color.Transparent;
            BFX.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFX.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFX.Location = new System.Drawing.Point(2465, 7);
            BFX.Name = ela.jfo.rr();
            BFX.Size = new System.Drawing.Size(15, 16);
            BFX.TabIndex = 2;
            BFX.Text = ela.jfo.ln();
            BFx.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFx.BackColor = System.Drawing.Color.Transparent;
            BFx.FlatAppearance.BorderSize = 0;
            BFx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            BFx.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFx.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFx.Image = Belvivex.App.Properties.Resources.Calendar24x24;
            BFx.Location = new System.Drawing.Point(2567, 2);
            BFx.Margin = new System.Windows.Forms.Padding(0);
            BFx.Name = ela.jfo.lk();
            BFx.Size = new System.Drawing.Size(24, 24);
            BFx.TabIndex = 4;
            BFx.UseVisualStyleBackColor = false;
            BFY.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            BFY.BackColor = System.Drawing.Color.Transparent;
            BFY.FlatAppearance.BorderSize = 0;
            BFY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            BFY.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            BFY.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            BFY.Image = Belvivex.App.Properties.Resources.Calendar24x24;
            BFY.Location = new System.Drawing.Point(2438, 3);
            BFY.Margin = new System.Windows.Forms.Padding(0);
            BFY.Name = ela.jfo.lN();
            BFY.Size = new System.Drawing.Size(24, 24);
            BFY.TabIndex = 6;
            BFY.UseVisualStyleBackColor = false;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(934, 500);
            Controls.Add(BFu);
            Controls.Add(BFU);
            Controls.Add(BFt);
            MinimumFormSize = new System.Drawing.Size(950, 500);
            MinimumSize = new System.Drawing.Size(950, 500);
            Name = ela.jfo.Bmn();
            Text = ela.jfo.BaF();
            ((System.ComponentModel.ISupportInitialize)BFt).EndInit();
            BFu.ResumeLayout(false);
            BFu.PerformLayout();
            ResumeLayout(false);
        }

        private void c(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => c(), ela.jfo.BmO());
        }

        private void D(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => D(), ela.jfo.BAX());
        }

        private void d(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => d(), ela.jfo.ZN());
        }

        private void E(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => E(), ela.jfo.BAx());
        }

        private void e(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => e(), ela.jfo.BAY());
        }

        private void F(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => G(), ela.jfo.aqn());
        }

        private void f(object s, System.EventArgs x)
        {
            F();
        }

        private void G(object s, System.EventArgs x)
        {
            f();
        }

        private void g(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => g(), ela.jfo.yE());
        }

        private void H(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => H(), ela.jfo.ye());
        }

        private void h(object s, System.EventArgs x)
        {
            h();
        }

        private void I(object s, System.EventArgs x)
        {
            I();
        }

        private void i(object s, System.EventArgs x)
        {
            i();
        }
    }
}
