using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Belvivex.App.Controls;
using Belvivex.App.Properties;

namespace Belvivex.App.Forms.Common
{
    partial class ChartForm
    {
        private System.ComponentModel.IContainer? components = null;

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
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            panel1 = new Panel();
            btnWizard = new Button();
            cmbDBFunc = new CustomComboBox();
            labelChartType = new Label();
            cmbXField = new CustomComboBox();
            labelXField = new Label();
            labelTitle = new Label();
            panel2 = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            leftPanel = new Panel();
            checkedlistboxYFields = new CheckedListBox();
            checkedAllFields = new CheckBox();
            rightPanel = new Panel();
            chart1 = new Chart();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            leftPanel.SuspendLayout();
            rightPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chart1).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(232, 240, 242);
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(btnWizard);
            panel1.Controls.Add(cmbDBFunc);
            panel1.Controls.Add(labelChartType);
            panel1.Controls.Add(cmbXField);
            panel1.Controls.Add(labelXField);
            panel1.Controls.Add(labelTitle);
            panel1.Dock = DockStyle.Top;
            panel1.Font = new Font("Segoe UI", 9.2F);
            panel1.ForeColor = Color.FromArgb(26, 46, 53);
            panel1.Location = new Point(0, 0);
            panel1.Margin = new Padding(4, 3, 4, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(1148, 70);
            panel1.TabIndex = 0;
            // 
            // btnWizard
            // 
            btnWizard.BackColor = Color.Transparent;
            btnWizard.BackgroundImage = Properties.Resources.Wizard24x24;
            btnWizard.BackgroundImageLayout = ImageLayout.None;
            btnWizard.FlatAppearance.BorderSize = 0;
            btnWizard.FlatStyle = FlatStyle.Flat;
            btnWizard.Font = new Font("Segoe UI", 9.2F);
            btnWizard.ForeColor = Color.FromArgb(26, 46, 53);
            btnWizard.Location = new Point(179, 30);
            btnWizard.Margin = new Padding(4, 3, 4, 3);
            btnWizard.Name = "btnWizard";
            btnWizard.RightToLeft = RightToLeft.No;
            btnWizard.Size = new Size(140, 32);
            btnWizard.TabIndex = 5;
            btnWizard.Text = "Draw Chart";
            btnWizard.UseVisualStyleBackColor = false;
            // 
            // cmbDBFunc
            // 
            cmbDBFunc.Anchor = AnchorStyles.Top;
            cmbDBFunc.BackColor = Color.FromArgb(127, 179, 201);
            cmbDBFunc.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDBFunc.FlatStyle = FlatStyle.Flat;
            cmbDBFunc.Font = new Font("Segoe UI", 9.2F);
            cmbDBFunc.ForeColor = Color.FromArgb(26, 46, 53);
            cmbDBFunc.FormattingEnabled = true;
            cmbDBFunc.Items.AddRange(new object[] { "Bar Chart", "Line Chart", "Pie Chart", "Area Chart", "Doughnut Chart" });
            cmbDBFunc.Location = new Point(483, 36);
            cmbDBFunc.Margin = new Padding(4, 3, 4, 3);
            cmbDBFunc.Name = "cmbDBFunc";
            cmbDBFunc.Size = new Size(139, 24);
            cmbDBFunc.TabIndex = 4;
            // 
            // labelChartType
            // 
            labelChartType.Anchor = AnchorStyles.Top;
            labelChartType.AutoSize = true;
            labelChartType.BackColor = Color.Transparent;
            labelChartType.Font = new Font("Segoe UI", 9.2F);
            labelChartType.ForeColor = Color.FromArgb(26, 46, 53);
            labelChartType.Location = new Point(627, 41);
            labelChartType.Margin = new Padding(4, 0, 4, 0);
            labelChartType.Name = "labelChartType";
            labelChartType.Size = new Size(66, 16);
            labelChartType.TabIndex = 3;
            labelChartType.Text = "Chart type";
            // 
            // cmbXField
            // 
            cmbXField.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbXField.BackColor = Color.FromArgb(127, 179, 201);
            cmbXField.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbXField.FlatStyle = FlatStyle.Flat;
            cmbXField.Font = new Font("Segoe UI", 9.2F);
            cmbXField.ForeColor = Color.FromArgb(26, 46, 53);
            cmbXField.FormattingEnabled = true;
            cmbXField.Location = new Point(844, 36);
            cmbXField.Margin = new Padding(4, 3, 4, 3);
            cmbXField.Name = "cmbXField";
            cmbXField.Size = new Size(209, 24);
            cmbXField.TabIndex = 2;
            // 
            // labelXField
            // 
            labelXField.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelXField.AutoSize = true;
            labelXField.BackColor = Color.Transparent;
            labelXField.Font = new Font("Segoe UI", 9.2F);
            labelXField.ForeColor = Color.FromArgb(26, 46, 53);
            labelXField.Location = new Point(1058, 41);
            labelXField.Margin = new Padding(4, 0, 4, 0);
            labelXField.Name = "labelXField";
            labelXField.Size = new Size(74, 16);
            labelXField.TabIndex = 1;
            labelXField.Text = "X axis field";
            // 
            // labelTitle
            // 
            labelTitle.BackColor = Color.Transparent;
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new Font("Segoe UI", 9.2F);
            labelTitle.ForeColor = Color.FromArgb(26, 46, 53);
            labelTitle.Location = new Point(0, 0);
            labelTitle.Margin = new Padding(4, 0, 4, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(1146, 27);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "Chart";
            labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel2
            // 
            panel2.BackColor = Color.FromArgb(232, 240, 242);
            panel2.Controls.Add(tableLayoutPanel1);
            panel2.Dock = DockStyle.Fill;
            panel2.Font = new Font("Segoe UI", 9.2F);
            panel2.ForeColor = Color.FromArgb(26, 46, 53);
            panel2.Location = new Point(0, 70);
            panel2.Margin = new Padding(4, 3, 4, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(1148, 577);
            panel2.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = Color.FromArgb(232, 240, 242);
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 80F));
            tableLayoutPanel1.Controls.Add(leftPanel, 0, 0);
            tableLayoutPanel1.Controls.Add(rightPanel, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Font = new Font("Segoe UI", 9.2F);
            tableLayoutPanel1.ForeColor = Color.FromArgb(26, 46, 53);
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(4, 3, 4, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(1148, 577);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // leftPanel
            // 
            leftPanel.BackColor = Color.FromArgb(232, 240, 242);
            leftPanel.Controls.Add(checkedlistboxYFields);
            leftPanel.Controls.Add(checkedAllFields);
            leftPanel.Dock = DockStyle.Fill;
            leftPanel.Font = new Font("Segoe UI", 9.2F);
            leftPanel.ForeColor = Color.FromArgb(26, 46, 53);
            leftPanel.Location = new Point(923, 3);
            leftPanel.Margin = new Padding(4, 3, 4, 3);
            leftPanel.Name = "leftPanel";
            leftPanel.Padding = new Padding(12);
            leftPanel.Size = new Size(221, 571);
            leftPanel.TabIndex = 0;
            // 
            // checkedlistboxYFields
            // 
            checkedlistboxYFields.BackColor = SystemColors.Window;
            checkedlistboxYFields.BorderStyle = BorderStyle.FixedSingle;
            checkedlistboxYFields.CheckOnClick = true;
            checkedlistboxYFields.Dock = DockStyle.Fill;
            checkedlistboxYFields.Font = new Font("Segoe UI", 9.2F);
            checkedlistboxYFields.ForeColor = Color.FromArgb(26, 46, 53);
            checkedlistboxYFields.FormattingEnabled = true;
            checkedlistboxYFields.Location = new Point(12, 34);
            checkedlistboxYFields.Margin = new Padding(4);
            checkedlistboxYFields.Name = "checkedlistboxYFields";
            checkedlistboxYFields.Size = new Size(197, 525);
            checkedlistboxYFields.TabIndex = 1;
            // 
            // checkedAllFields
            // 
            checkedAllFields.AutoSize = true;
            checkedAllFields.BackColor = Color.Transparent;
            checkedAllFields.Dock = DockStyle.Top;
            checkedAllFields.Font = new Font("Segoe UI", 9.2F);
            checkedAllFields.ForeColor = Color.FromArgb(26, 46, 53);
            checkedAllFields.Location = new Point(12, 12);
            checkedAllFields.Margin = new Padding(4);
            checkedAllFields.Name = "checkedAllFields";
            checkedAllFields.Padding = new Padding(2, 1, 2, 1);
            checkedAllFields.Size = new Size(197, 22);
            checkedAllFields.TabIndex = 6;
            checkedAllFields.Text = "Select all";
            checkedAllFields.UseVisualStyleBackColor = false;
            // 
            // rightPanel
            // 
            rightPanel.BackColor = Color.FromArgb(232, 240, 242);
            rightPanel.Controls.Add(chart1);
            rightPanel.Dock = DockStyle.Fill;
            rightPanel.Font = new Font("Segoe UI", 9.2F);
            rightPanel.ForeColor = Color.FromArgb(26, 46, 53);
            rightPanel.Location = new Point(4, 3);
            rightPanel.Margin = new Padding(4, 3, 4, 3);
            rightPanel.Name = "rightPanel";
            rightPanel.Padding = new Padding(12);
            rightPanel.Size = new Size(911, 571);
            rightPanel.TabIndex = 1;
            // 
            // chart1
            // 
            chart1.BackColor = Color.FromArgb(232, 240, 242);
            chart1.BorderlineColor = Color.Gray;
            chart1.BorderlineDashStyle = ChartDashStyle.Solid;
            chartArea1.Name = "ChartArea1";
            chart1.ChartAreas.Add(chartArea1);
            chart1.Dock = DockStyle.Fill;
            legend1.Name = "Legend1";
            chart1.Legends.Add(legend1);
            chart1.Location = new Point(12, 12);
            chart1.Margin = new Padding(4, 3, 4, 3);
            chart1.Name = "chart1";
            chart1.Size = new Size(887, 547);
            chart1.TabIndex = 0;
            chart1.Text = "chart1";
            // 
            // ChartForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1148, 647);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Margin = new Padding(4, 3, 4, 3);
            MinimumFormSize = new Size(1164, 686);
            MinimumSize = new Size(1164, 686);
            Name = "ChartForm";
            Text = "Chart";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            leftPanel.ResumeLayout(false);
            leftPanel.PerformLayout();
            rightPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)chart1).EndInit();
            ResumeLayout(false);
        }

        private Chart chart1;
        private Panel panel1;
        private Panel panel2;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel leftPanel;
        private Panel rightPanel;
        private Label labelTitle;
        private Label labelXField;
        private Label labelChartType;
        private ComboBox cmbXField;
        private ComboBox cmbDBFunc;
        private Button btnWizard;
        private CheckedListBox checkedlistboxYFields;
        private CheckBox checkedAllFields;
    }
}
