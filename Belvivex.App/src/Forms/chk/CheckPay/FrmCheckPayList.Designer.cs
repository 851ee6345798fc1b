namespace Belvivex.App.Forms.chk.CheckPay
{
    public partial class FrmCheckPayList : Belvivex.App.Forms.Common.BaseForm
    {
        private void InitializeComponent()
        {
            _components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            _dataGridView = new Belvivex.App.Controls.DataGridViewTotals();
            _toolbar = new Belvivex.App.Controls.BaseToolbar();
            _panelSearchDate = new System.Windows.Forms.Panel();
            _btnStop = new System.Windows.Forms.Button();
            _btnDelete = new System.Windows.Forms.Button();
            _btnAddReceive = new System.Windows.Forms.Button();
            _btnChangeStatus = new System.Windows.Forms.Button();
            _lblStatusHint = new System.Windows.Forms.Label();
            _txtDateTo = new System.Windows.Forms.MaskedTextBox();
            _lblDateFrom = new System.Windows.Forms.Label();
            _txtDateFrom = new System.Windows.Forms.MaskedTextBox();
            _lblDateTo = new System.Windows.Forms.Label();
            _btnSearch = new System.Windows.Forms.Button();
            _btnAddPay = new System.Windows.Forms.Button();
            _toolTip = new System.Windows.Forms.ToolTip(_components);
            ((System.ComponentModel.ISupportInitialize)_dataGridView).BeginInit();
            _panelSearchDate.SuspendLayout();
            SuspendLayout();
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToOrderColumns = true;
            _dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            _dataGridView.BackgroundColor = System.Drawing.Color.FromArgb(127, 179, 201);
            _dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            columnHeaderStyle.Font = new System.Drawing.Font(ela.jfo.cX(), 10f, System.Drawing.FontStyle.Bold);
            columnHeaderStyle.ForeColor = System.Drawing.Color.White;
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            _dataGridView.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            _dataGridView.ColumnHeadersHeight = 32;
            _dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            defaultCellStyle.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            _dataGridView.DefaultCellStyle = defaultCellStyle;
            _dataGridView.EnableHeadersVisualStyles = false;
            _dataGridView.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _dataGridView.Location = new System.Drawing.Point(0, 58);
            _dataGridView.Name = ela.jfo.aia();
            _dataGridView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            rowHeaderStyle.BackColor = System.Drawing.Color.FromArgb(32, 81, 90);
            rowHeaderStyle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            rowHeaderStyle.ForeColor = System.Drawing.Color.White;
            rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            _dataGridView.RowHeadersDefaultCellStyle = rowHeaderStyle;
            _dataGridView.RowHeadersWidth = 20;
            _dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _dataGridView.Size = new System.Drawing.Size(934, 438);
            _dataGridView.TabIndex = 13;
            _dataGridView.TotalRowBackColor = System.Drawing.Color.FromArgb(106, 168, 177);
            _dataGridView.TotalRowFont = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _dataGridView.TotalRowForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _dataGridView.TotalRowHeight = 25;
            _dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
            _toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _toolbar.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            _toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            _toolbar.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _toolbar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _toolbar.Location = new System.Drawing.Point(0, 0);
            _toolbar.Margin = new System.Windows.Forms.Padding(0);
            _toolbar.MinimumSize = new System.Drawing.Size(200, 24);
            _toolbar.Name = ela.jfo.YO();
            _toolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            _toolbar.Size = new System.Drawing.Size(934, 26);
            _toolbar.TabIndex = 14;
            _panelSearchDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            _panelSearchDate.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
            _panelSearchDate.Controls.Add(_btnStop);
            _panelSearchDate.Controls.Add(_btnDelete);
            _panelSearchDate.Controls.Add(_btnAddReceive);
            _panelSearchDate.Controls.Add(_btnChangeStatus);
            _panelSearchDate.Controls.Add(_lblStatusHint);
            _panelSearchDate.Controls.Add(_txtDateTo);
            _panelSearchDate.Controls.Add(_lblDateFrom);
            _panelSearchDate.Controls.Add(_txtDateFrom);
            _panelSearchDate.Controls.Add(_lblDateTo);
            _panelSearchDate.Controls.Add(_btnSearch);
            _panelSearchDate.Controls.Add(_btnAddPay);
            _panelSearchDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _panelSearchDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _panelSearchDate.Location = new System.Drawing.Point(0, 30);
            _panelSearchDate.Name = ela.jfo.ku();
            _panelSearchDate.Size = new System.Drawing.Size(934, 28);
            _panelSearchDate.TabIndex = 15;
            _btnStop.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _btnStop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _btnStop.BackColor = System.Drawing.Color.Transparent;
            _btnStop.BackgroundImage = Belvivex.App.Properties.Resources.BallGray24x24;
            _btnStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            _btnStop.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            _btnStop.FlatAppearance.BorderSize = 0;
            _btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnStop.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _btnStop.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _btnStop.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            _btnStop.Location = new System.Drawing.Point(487, 1);
            _btnStop.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            _btnStop.Name = ela.jfo.BmK();
            _btnStop.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _btnStop.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _btnStop.Size = new System.Drawing.Size(68, 24);
            _btnStop.TabIndex = 40;
            _btnStop.Text = ela.jfo.YX();
            _btnStop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _btnStop.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            _btnStop.UseVisualStyleBackColor = false;
            _btnStop.Click += new System.EventHandler(ToolBar_InfoClick);
            _btnDelete.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _btnDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _btnDelete.BackColor = System.Drawing.Color.Transparent;
            _btnDelete.BackgroundImage = Belvivex.App.Properties.Resources.BallRed24x24;
            _btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            _btnDelete.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            _btnDelete.FlatAppearance.BorderSize = 0;
            _btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnDelete.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _btnDelete.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _btnDelete.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            _btnDelete.Location = new System.Drawing.Point(707, 1);
            _btnDelete.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            _btnDelete.Name = ela.jfo.Bmk();
            _btnDelete.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _btnDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _btnDelete.Size = new System.Drawing.Size(108, 24);
            _btnDelete.TabIndex = 39;
            _btnDelete.Text = ela.jfo.BmL();
            _btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            _btnDelete.UseVisualStyleBackColor = false;
            _btnDelete.Click += new System.EventHandler(Toolbar_MultiDelete);
            _btnAddReceive.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _btnAddReceive.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _btnAddReceive.BackColor = System.Drawing.Color.Transparent;
            _btnAddReceive.BackgroundImage = Belvivex.App.Properties.Resources.BallYellow24x24;
            _btnAddReceive.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            _btnAddReceive.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            _btnAddReceive.FlatAppearance.BorderSize = 0;
            _btnAddReceive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnAddReceive.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _btnAddReceive.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _btnAddReceive.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            _btnAddReceive.Location = new System.Drawing.Point(565, 1);
            _btnAddReceive.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            _btnAddReceive.Name = ela.jfo.Bml();
            _btnAddReceive.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _btnAddReceive.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _btnAddReceive.Size = new System.Drawing.Size(132, 24);
            _btnAddReceive.TabIndex = 38;
            _btnAddReceive.Text = ela.jfo.Bli();
            _btnAddReceive.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _btnAddReceive.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            _btnAddReceive.UseVisualStyleBackColor = false;
            _btnAddReceive.Click += new System.EventHandler(Toolbar_AddDescription);
            _btnChangeStatus.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _btnChangeStatus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _btnChangeStatus.BackColor = System.Drawing.Color.Transparent;
            _btnChangeStatus.BackgroundImage = Belvivex.App.Properties.Resources.BallGreen24x24;
            _btnChangeStatus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            _btnChangeStatus.FlatAppearance.BorderColor = System.Drawing.Color.LightSkyBlue;
            _btnChangeStatus.FlatAppearance.BorderSize = 0;
            _btnChangeStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnChangeStatus.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _btnChangeStatus.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _btnChangeStatus.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            _btnChangeStatus.Location = new System.Drawing.Point(825, 1);
            _btnChangeStatus.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            _btnChangeStatus.Name = ela.jfo.BmM();
            _btnChangeStatus.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _btnChangeStatus.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _btnChangeStatus.Size = new System.Drawing.Size(95, 24);
            _btnChangeStatus.TabIndex = 37;
            _btnChangeStatus.Text = ela.jfo.Bmm();
            _btnChangeStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _btnChangeStatus.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            _btnChangeStatus.UseVisualStyleBackColor = false;
            _btnChangeStatus.Click += new System.EventHandler(Toolbar_ChangeStatus);
            _lblStatusHint.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _lblStatusHint.AutoSize = true;
            _lblStatusHint.BackColor = System.Drawing.Color.Transparent;
            _lblStatusHint.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _lblStatusHint.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _lblStatusHint.Location = new System.Drawing.Point(2293, 7);
            _lblStatusHint.Name = ela.jfo.adZ();
            _lblStatusHint.Size = new System.Drawing.Size(60, 16);
            _lblStatusHint.TabIndex = 15;
            _lblStatusHint.Text = ela.jfo.BmN();
            _txtDateTo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _txtDateTo.BackColor = System.Drawing.SystemColors.Window;
            _txtDateTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _txtDateTo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _txtDateTo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _txtDateTo.Location = new System.Drawing.Point(2362, 4);
            _txtDateTo.Mask = ela.jfo.ll();
            _txtDateTo.Name = ela.jfo.lO();
            _txtDateTo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _txtDateTo.Size = new System.Drawing.Size(75, 16);
            _txtDateTo.TabIndex = 5;
            _txtDateTo.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            _lblDateFrom.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _lblDateFrom.AutoSize = true;
            _lblDateFrom.BackColor = System.Drawing.Color.Transparent;
            _lblDateFrom.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _lblDateFrom.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _lblDateFrom.Location = new System.Drawing.Point(2594, 7);
            _lblDateFrom.Name = ela.jfo.rq();
            _lblDateFrom.Size = new System.Drawing.Size(15, 16);
            _lblDateFrom.TabIndex = 0;
            _lblDateFrom.Text = ela.jfo.lL();
            _txtDateFrom.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _txtDateFrom.BackColor = System.Drawing.SystemColors.Window;
            _txtDateFrom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _txtDateFrom.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _txtDateFrom.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _txtDateFrom.Location = new System.Drawing.Point(2492, 4);
            _txtDateFrom.Mask = ela.jfo.ll();
            _txtDateFrom.Name = ela.jfo.lM();
            _txtDateFrom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _txtDateFrom.Size = new System.Drawing.Size(75, 16);
            _txtDateFrom.TabIndex = 1;
            _txtDateFrom.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            _lblDateTo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _lblDateTo.AutoSize = true;
            _lblDateTo.BackColor = System.Drawing.Color.Transparent;
            _lblDateTo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _lblDateTo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _lblDateTo.Location = new System.Drawing.Point(2465, 7);
            _lblDateTo.Name = ela.jfo.rr();
            _lblDateTo.Size = new System.Drawing.Size(15, 16);
            _lblDateTo.TabIndex = 2;
            _lblDateTo.Text = ela.jfo.ln();
            _btnSearch.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _btnSearch.BackColor = System.Drawing.Color.Transparent;
            _btnSearch.FlatAppearance.BorderSize = 0;
            _btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnSearch.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _btnSearch.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _btnSearch.Image = Belvivex.App.Properties.Resources.Calendar24x24;
            _btnSearch.Location = new System.Drawing.Point(2567, 2);
            _btnSearch.Margin = new System.Windows.Forms.Padding(0);
            _btnSearch.Name = ela.jfo.lk();
            _btnSearch.Size = new System.Drawing.Size(24, 24);
            _btnSearch.TabIndex = 4;
            _btnSearch.UseVisualStyleBackColor = false;
            _btnAddPay.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            _btnAddPay.BackColor = System.Drawing.Color.Transparent;
            _btnAddPay.FlatAppearance.BorderSize = 0;
            _btnAddPay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnAddPay.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2f);
            _btnAddPay.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            _btnAddPay.Image = Belvivex.App.Properties.Resources.Calendar24x24;
            _btnAddPay.Location = new System.Drawing.Point(2438, 3);
            _btnAddPay.Margin = new System.Windows.Forms.Padding(0);
            _btnAddPay.Name = ela.jfo.lN();
            _btnAddPay.Size = new System.Drawing.Size(24, 24);
            _btnAddPay.TabIndex = 6;
            _btnAddPay.UseVisualStyleBackColor = false;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(934, 500);
            Controls.Add(_panelSearchDate);
            Controls.Add(_toolbar);
            Controls.Add(_dataGridView);
            MinimumFormSize = new System.Drawing.Size(950, 500);
            MinimumSize = new System.Drawing.Size(950, 500);
            Name = ela.jfo.Bmn();
            Text = ela.jfo.BaF();
            ((System.ComponentModel.ISupportInitialize)_dataGridView).EndInit();
            _panelSearchDate.ResumeLayout(false);
            _panelSearchDate.PerformLayout();
            ResumeLayout(false);
        }

        private void Toolbar_InfoViewerClick(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => OpenInfoViewerAsync(), ela.jfo.BmO());
        }

        private void Toolbar_AddClick(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => AddCheckPayAsync(), ela.jfo.BAX());
        }

        private void Toolbar_DeleteClick(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => MultiDeleteAsync(), ela.jfo.ZN());
        }

        private void Toolbar_ViewClick(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => ViewSelectedItemAsync(), ela.jfo.BAx());
        }

        private void Toolbar_EditClick(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => EditSelectedItemAsync(), ela.jfo.BAY());
        }

        private void Toolbar_LoadBranchData(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => LoadBranchDataAsync(), ela.jfo.aqn());
        }

        private void Toolbar_FullViewClick(object s, System.EventArgs x)
        {
            Toolbar_FullView();
        }

        private void Toolbar_PersonWorkSheetClick(object s, System.EventArgs x)
        {
            Toolbar_PersonWorkSheet();
        }

        private void Toolbar_ChangeStatusClick(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => ChangeStatusAsync(), ela.jfo.yE());
        }

        private void Toolbar_AddDescriptionClick(object s, System.EventArgs x)
        {
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(() => AddDescriptionAsync(), ela.jfo.ye());
        }

        private void Toolbar_ToPdfClick(object s, System.EventArgs x)
        {
            Toolbar_ToPdf();
        }

        private void Toolbar_ToExcelClick(object s, System.EventArgs x)
        {
            Toolbar_ToExcel();
        }

        private void Toolbar_ToChartClick(object s, System.EventArgs x)
        {
            Toolbar_ToChart();
        }
    }
}
