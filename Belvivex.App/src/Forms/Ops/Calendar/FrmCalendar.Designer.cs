using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Ops.Calendar
{
    partial class FrmCalendar
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lblMonthYear;
        private System.Windows.Forms.FlowLayoutPanel dgvDayName;
        private System.Windows.Forms.Panel dgvPanel;
        private System.Windows.Forms.DataGridView dgvCalendar;
        private BaseToolbar ftButtonBar;
        private System.Windows.Forms.TableLayoutPanel tlpBottomGrid;
        private System.Windows.Forms.Panel pnlPdf;
        private System.Windows.Forms.Panel pnlBtn;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            mainLayout = new TableLayoutPanel();
            ftButtonBar = new BaseToolbar();
            dgvDayName = new FlowLayoutPanel();
            dgvPanel = new Panel();
            dgvCalendar = new DataGridView();
            tlpBottomGrid = new TableLayoutPanel();
            pnlBtn = new Panel();
            btnPrevious = new Button();
            btnNext = new Button();
            lblMonthYear = new Label();
            pnlPdf = new Panel();
            mainLayout.SuspendLayout();
            dgvPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvCalendar).BeginInit();
            tlpBottomGrid.SuspendLayout();
            pnlBtn.SuspendLayout();
            SuspendLayout();
            // 
            // mainLayout
            // 
            mainLayout.BackColor = Color.FromArgb(232, 240, 242);
            mainLayout.ColumnCount = 1;
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            mainLayout.Controls.Add(ftButtonBar, 0, 0);
            mainLayout.Controls.Add(dgvDayName, 0, 1);
            mainLayout.Controls.Add(dgvPanel, 0, 2);
            mainLayout.Controls.Add(tlpBottomGrid, 0, 4);
            mainLayout.Dock = DockStyle.Fill;
            mainLayout.Font = new Font(ela.jfo.aq(), 9.2F);
            mainLayout.ForeColor = Color.FromArgb(26, 46, 53);
            mainLayout.Location = new Point(0, 0);
            mainLayout.Name = ela.jfo.BcX();
            mainLayout.Padding = new Padding(5);
            mainLayout.RowCount = 4;
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            mainLayout.Size = new Size(884, 561);
            mainLayout.TabIndex = 0;
            // 
            // ftButtonBar
            // 
            ftButtonBar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ftButtonBar.BackColor = Color.FromArgb(232, 240, 242);
            ftButtonBar.Dock = DockStyle.Fill;
            ftButtonBar.Font = new Font(ela.jfo.aq(), 9.2F);
            ftButtonBar.ForeColor = Color.FromArgb(26, 46, 53);
            ftButtonBar.Location = new Point(5, 5);
            ftButtonBar.Margin = new Padding(0);
            ftButtonBar.MinimumSize = new Size(310, 24);
            ftButtonBar.Name = ela.jfo.YO();
            ftButtonBar.Size = new Size(874, 28);
            ftButtonBar.TabIndex = 0;
            // 
            // dgvDayName
            // 
            dgvDayName.BackColor = Color.FromArgb(232, 240, 242);
            dgvDayName.Dock = DockStyle.Fill;
            dgvDayName.Font = new Font(ela.jfo.aq(), 9.2F);
            dgvDayName.ForeColor = Color.FromArgb(26, 46, 53);
            dgvDayName.Location = new Point(5, 33);
            dgvDayName.Margin = new Padding(0);
            dgvDayName.Name = ela.jfo.BFJ();
            dgvDayName.Padding = new Padding(5, 5, 5, 0);
            dgvDayName.RightToLeft = RightToLeft.Yes;
            dgvDayName.Size = new Size(874, 35);
            dgvDayName.TabIndex = 2;
            // 
            // dgvPanel
            // 
            dgvPanel.BackColor = Color.FromArgb(232, 240, 242);
            dgvPanel.BorderStyle = BorderStyle.FixedSingle;
            dgvPanel.Controls.Add(dgvCalendar);
            dgvPanel.Dock = DockStyle.Fill;
            dgvPanel.Font = new Font(ela.jfo.aq(), 9.2F);
            dgvPanel.ForeColor = Color.FromArgb(26, 46, 53);
            dgvPanel.Location = new Point(5, 68);
            dgvPanel.Margin = new Padding(0);
            dgvPanel.Name = ela.jfo.BFj();
            dgvPanel.Size = new Size(874, 443);
            dgvPanel.TabIndex = 3;
            // 
            // dgvCalendar
            // 
            dgvCalendar.AllowUserToAddRows = false;
            dgvCalendar.AllowUserToDeleteRows = false;
            dgvCalendar.AllowUserToResizeColumns = false;
            dgvCalendar.AllowUserToResizeRows = false;
            dgvCalendar.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCalendar.BackgroundColor = Color.FromArgb(127, 179, 201);
            dgvCalendar.BorderStyle = BorderStyle.None;
            dgvCalendar.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle3.Font = new Font(ela.jfo.cX(), 10F, FontStyle.Bold);
            dataGridViewCellStyle3.ForeColor = Color.White;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvCalendar.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvCalendar.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvCalendar.ColumnHeadersVisible = false;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(232, 240, 242);
            dataGridViewCellStyle4.Font = new Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle4.ForeColor = Color.FromArgb(26, 46, 53);
            dataGridViewCellStyle4.Padding = new Padding(1);
            dataGridViewCellStyle4.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle4.SelectionForeColor = Color.White;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.False;
            dgvCalendar.DefaultCellStyle = dataGridViewCellStyle4;
            dgvCalendar.Dock = DockStyle.Fill;
            dgvCalendar.EnableHeadersVisualStyles = false;
            dgvCalendar.Font = new Font(ela.jfo.aq(), 9.2F);
            dgvCalendar.GridColor = Color.LightGray;
            dgvCalendar.Location = new Point(0, 0);
            dgvCalendar.Name = ela.jfo.BFK();
            dgvCalendar.ReadOnly = true;
            dgvCalendar.RightToLeft = RightToLeft.Yes;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(32, 81, 90);
            dataGridViewCellStyle5.Font = new Font(ela.jfo.aq(), 9.2F);
            dataGridViewCellStyle5.ForeColor = Color.White;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            dgvCalendar.RowHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dgvCalendar.RowHeadersVisible = false;
            dgvCalendar.RowTemplate.Height = 80;
            dgvCalendar.RowTemplate.Resizable = DataGridViewTriState.False;
            dgvCalendar.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvCalendar.ShowCellToolTips = false;
            dgvCalendar.Size = new Size(872, 441);
            dgvCalendar.TabIndex = 0;
            // 
            // tlpBottomGrid
            // 
            tlpBottomGrid.BackColor = Color.FromArgb(232, 240, 242);
            tlpBottomGrid.ColumnCount = 3;
            tlpBottomGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottomGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250F));
            tlpBottomGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottomGrid.Controls.Add(pnlBtn, 1, 0);
            tlpBottomGrid.Controls.Add(pnlPdf, 2, 0);
            tlpBottomGrid.Dock = DockStyle.Fill;
            tlpBottomGrid.Font = new Font(ela.jfo.aq(), 9.2F);
            tlpBottomGrid.ForeColor = Color.FromArgb(26, 46, 53);
            tlpBottomGrid.Location = new Point(6, 517);
            tlpBottomGrid.Margin = new Padding(1);
            tlpBottomGrid.Name = ela.jfo.re();
            tlpBottomGrid.RowCount = 1;
            tlpBottomGrid.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBottomGrid.Size = new Size(872, 38);
            tlpBottomGrid.TabIndex = 4;
            // 
            // pnlBtn
            // 
            pnlBtn.BackColor = Color.FromArgb(232, 240, 242);
            pnlBtn.Controls.Add(btnPrevious);
            pnlBtn.Controls.Add(btnNext);
            pnlBtn.Controls.Add(lblMonthYear);
            pnlBtn.Dock = DockStyle.Fill;
            pnlBtn.Font = new Font(ela.jfo.aq(), 9.2F);
            pnlBtn.ForeColor = Color.FromArgb(26, 46, 53);
            pnlBtn.Location = new Point(314, 3);
            pnlBtn.Name = ela.jfo.kL();
            pnlBtn.Size = new Size(244, 32);
            pnlBtn.TabIndex = 1;
            // 
            // btnPrevious
            // 
            btnPrevious.Anchor = AnchorStyles.None;
            btnPrevious.BackColor = Color.FromArgb(127, 179, 201);
            btnPrevious.FlatAppearance.BorderSize = 0;
            btnPrevious.FlatStyle = FlatStyle.Flat;
            btnPrevious.Font = new Font(ela.jfo.aq(), 9.2F);
            btnPrevious.ForeColor = Color.FromArgb(26, 46, 53);
            btnPrevious.Location = new Point(181, 4);
            btnPrevious.Name = ela.jfo.BFk();
            btnPrevious.Size = new Size(40, 26);
            btnPrevious.TabIndex = 1;
            btnPrevious.Text = ela.jfo.agY();
            btnPrevious.UseVisualStyleBackColor = false;
            // 
            // btnNext
            // 
            btnNext.Anchor = AnchorStyles.None;
            btnNext.BackColor = Color.FromArgb(127, 179, 201);
            btnNext.FlatAppearance.BorderSize = 0;
            btnNext.FlatStyle = FlatStyle.Flat;
            btnNext.Font = new Font(ela.jfo.aq(), 9.2F);
            btnNext.ForeColor = Color.FromArgb(26, 46, 53);
            btnNext.Location = new Point(18, 4);
            btnNext.Name = ela.jfo.aHn();
            btnNext.Size = new Size(40, 26);
            btnNext.TabIndex = 3;
            btnNext.Text = ela.jfo.agy();
            btnNext.UseVisualStyleBackColor = false;
            // 
            // lblMonthYear
            // 
            lblMonthYear.Anchor = AnchorStyles.None;
            lblMonthYear.BackColor = Color.Transparent;
            lblMonthYear.Font = new Font(ela.jfo.aq(), 9.2F);
            lblMonthYear.ForeColor = Color.FromArgb(26, 46, 53);
            lblMonthYear.Location = new Point(64, 4);
            lblMonthYear.Name = ela.jfo.aHM();
            lblMonthYear.Size = new Size(111, 25);
            lblMonthYear.TabIndex = 2;
            lblMonthYear.Text = ela.jfo.BFL();
            lblMonthYear.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pnlPdf
            // 
            pnlPdf.Dock = DockStyle.Fill;
            pnlPdf.Location = new Point(3, 3);
            pnlPdf.Name = ela.jfo.ku();
            pnlPdf.Size = new Size(305, 32);
            pnlPdf.TabIndex = 2;
            // 
            // FrmCalendar
            // 
            AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            ClientSize = new Size(884, 561);
            Controls.Add(mainLayout);
            this.Font = new Font(ela.jfo.aq(), 9.2F);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new Size(900, 600);
            this.MinimumSize = new Size(900, 600);
            Name = ela.jfo.BFl();
            StartPosition = FormStartPosition.CenterParent;
            this.Text = ela.jfo.BFM();
            mainLayout.ResumeLayout(false);
            dgvPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvCalendar).EndInit();
            tlpBottomGrid.ResumeLayout(false);
            pnlBtn.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
