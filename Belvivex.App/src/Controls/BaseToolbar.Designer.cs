using System.Drawing;
using System.Windows.Forms;

namespace Belvivex.App.Controls
{
    partial class BaseToolbar
    {
        private System.ComponentModel.IContainer components = null!;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            fromDatePicker = new FlowLayoutPanel();
            fromDateBtn = new Button();
            fromDateTxt = new MaskedTextBox();
            fromDateClearBtn = new Button();
            toDateBtn = new Button();
            toDateTxt = new MaskedTextBox();
            toDateClearBtn = new Button();
            btnSearch = new Button();
            searchPnl = new FlowLayoutPanel();
            txtLiveSearch = new TextBox();
            btnCancelSearch = new Button();
            btnAdd = new Button();
            btnDel = new Button();
            btnView = new Button();
            btnEdit = new Button();
            btnRefresh = new Button();
            btnSave = new Button();
            btnQuickPrint = new Button();
            btnPrintWithTemplate = new Button();
            btnPaymentMaturityCalculate = new Button();
            btnInvoiceSettlement = new Button();
            btnProfileView = new Button();
            btnToPDF = new Button();
            btnToExcel = new Button();
            btnToChart = new Button();
            stsLbl = new Label();
            btnExit = new Button();
            btnHelp = new Button();
            mainFlowPanel = new FlowLayoutPanel();
            toDatePicker = new FlowLayoutPanel();
            btnSelectPerson = new Button();
            selectedPersonTxt = new TextBox();
            btnSelectProduct = new Button();
            selectedProductTxt = new TextBox();
            pnlCmbSelectType = new FlowLayoutPanel();
            selectTypeLbl = new Label();
            cmbSelectType = new CustomComboBox();
            pnlCmbSelectType2 = new FlowLayoutPanel();
            selectTypeLbl2 = new Label();
            cmbSelectType2 = new CustomComboBox();
            pnlCmbSelectType3 = new FlowLayoutPanel();
            selectTypeLbl3 = new Label();
            cmbSelectType3 = new CustomComboBox();
            pnlCmbDatePeriod = new FlowLayoutPanel();
            datePeriodLbl = new Label();
            cmbDatePeriod = new CustomComboBox();
            pnlCmbLevel = new FlowLayoutPanel();
            levelLbl = new Label();
            cmbLevel = new CustomComboBox();
            chkShowItem = new CheckBox();
            chkShowItem2 = new CheckBox();
            chkShowItem3 = new CheckBox();
            btnCustom1 = new Button();
            btnCopy = new Button();
            btnPaste = new Button();
            btnToInvoice = new Button();
            btnFromExcel = new Button();
            btnFromExcelDetails = new Button();
            btnCustom2 = new Button();
            btnCustom3 = new Button();
            btnCustom4 = new Button();
            btnPersonWorkSheet = new Button();
            btnAccountTurnover = new Button();
            btnDownload = new Button();
            statusPnl = new Panel();
            contextMenuStrip1 = new ContextMenuStrip(components);
            exitPnl = new Panel();
            fromDatePicker.SuspendLayout();
            searchPnl.SuspendLayout();
            mainFlowPanel.SuspendLayout();
            toDatePicker.SuspendLayout();
            pnlCmbSelectType.SuspendLayout();
            pnlCmbSelectType2.SuspendLayout();
            pnlCmbSelectType3.SuspendLayout();
            pnlCmbDatePeriod.SuspendLayout();
            pnlCmbLevel.SuspendLayout();
            statusPnl.SuspendLayout();
            exitPnl.SuspendLayout();
            SuspendLayout();
            // 
            // fromDatePicker
            // 
            fromDatePicker.AutoSize = true;
            fromDatePicker.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            fromDatePicker.BackColor = Color.FromArgb(232, 240, 242);
            fromDatePicker.Controls.Add(fromDateBtn);
            fromDatePicker.Controls.Add(fromDateTxt);
            fromDatePicker.Controls.Add(fromDateClearBtn);
            fromDatePicker.Font = new Font("", 9.2F);
            fromDatePicker.ForeColor = Color.FromArgb(26, 46, 53);
            fromDatePicker.Location = new Point(150, 0);
            fromDatePicker.Margin = new Padding(3, 0, 0, 0);
            fromDatePicker.Name = "fromDatePicker";
            fromDatePicker.Padding = new Padding(0, 1, 0, 0);
            fromDatePicker.Size = new Size(135, 25);
            fromDatePicker.TabIndex = 45;
            // 
            // fromDateBtn
            // 
            fromDateBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fromDateBtn.BackColor = Color.Transparent;
            fromDateBtn.BackgroundImage = Properties.Resources.Calendar24x24;
            fromDateBtn.BackgroundImageLayout = ImageLayout.None;
            fromDateBtn.CausesValidation = false;
            fromDateBtn.FlatAppearance.BorderSize = 0;
            fromDateBtn.FlatStyle = FlatStyle.Flat;
            fromDateBtn.Font = new Font("", 9.2F);
            fromDateBtn.ForeColor = Color.FromArgb(26, 46, 53);
            fromDateBtn.ImageAlign = ContentAlignment.MiddleLeft;
            fromDateBtn.Location = new Point(90, 1);
            fromDateBtn.Margin = new Padding(3, 0, 0, 0);
            fromDateBtn.Name = "fromDateBtn";
            fromDateBtn.RightToLeft = RightToLeft.No;
            fromDateBtn.Size = new Size(42, 24);
            fromDateBtn.TabIndex = 0;
            fromDateBtn.Text = "";
            fromDateBtn.TextAlign = ContentAlignment.MiddleRight;
            fromDateBtn.UseVisualStyleBackColor = false;
            // 
            // fromDateTxt
            // 
            fromDateTxt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fromDateTxt.BackColor = SystemColors.Window;
            fromDateTxt.BorderStyle = BorderStyle.None;
            fromDateTxt.Font = new Font("", 9.2F);
            fromDateTxt.ForeColor = Color.FromArgb(26, 46, 53);
            fromDateTxt.Location = new Point(23, 4);
            fromDateTxt.Margin = new Padding(0, 3, 0, 0);
            fromDateTxt.Mask = "";
            fromDateTxt.Name = "fromDateTxt";
            fromDateTxt.RightToLeft = RightToLeft.No;
            fromDateTxt.Size = new Size(67, 20);
            fromDateTxt.TabIndex = 7;
            fromDateTxt.TextAlign = HorizontalAlignment.Right;
            fromDateTxt.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            // 
            // fromDateClearBtn
            // 
            fromDateClearBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fromDateClearBtn.BackColor = Color.Transparent;
            fromDateClearBtn.FlatAppearance.BorderSize = 0;
            fromDateClearBtn.FlatStyle = FlatStyle.Flat;
            fromDateClearBtn.Font = new Font("", 9.2F);
            fromDateClearBtn.ForeColor = Color.FromArgb(26, 46, 53);
            fromDateClearBtn.Image = Properties.Resources.Cancel16x16;
            fromDateClearBtn.ImageAlign = ContentAlignment.MiddleLeft;
            fromDateClearBtn.Location = new Point(0, 1);
            fromDateClearBtn.Margin = new Padding(3, 0, 0, 0);
            fromDateClearBtn.Name = "fromDateClearBtn";
            fromDateClearBtn.Size = new Size(20, 22);
            fromDateClearBtn.TabIndex = 243;
            fromDateClearBtn.TextAlign = ContentAlignment.MiddleRight;
            fromDateClearBtn.UseVisualStyleBackColor = false;
            // 
            // toDateBtn
            // 
            toDateBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            toDateBtn.BackColor = Color.Transparent;
            toDateBtn.BackgroundImage = Properties.Resources.Calendar24x24;
            toDateBtn.BackgroundImageLayout = ImageLayout.None;
            toDateBtn.FlatAppearance.BorderSize = 0;
            toDateBtn.FlatStyle = FlatStyle.Flat;
            toDateBtn.Font = new Font("", 9.2F);
            toDateBtn.ForeColor = Color.FromArgb(26, 46, 53);
            toDateBtn.ImageAlign = ContentAlignment.MiddleLeft;
            toDateBtn.Location = new Point(90, 1);
            toDateBtn.Margin = new Padding(3, 0, 0, 0);
            toDateBtn.Name = "toDateBtn";
            toDateBtn.RightToLeft = RightToLeft.No;
            toDateBtn.Size = new Size(42, 24);
            toDateBtn.TabIndex = 0;
            toDateBtn.Text = "";
            toDateBtn.TextAlign = ContentAlignment.MiddleRight;
            toDateBtn.UseVisualStyleBackColor = false;
            // 
            // toDateTxt
            // 
            toDateTxt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            toDateTxt.BackColor = SystemColors.Window;
            toDateTxt.BorderStyle = BorderStyle.None;
            toDateTxt.Font = new Font("", 9.2F);
            toDateTxt.ForeColor = Color.FromArgb(26, 46, 53);
            toDateTxt.Location = new Point(23, 4);
            toDateTxt.Margin = new Padding(0, 3, 0, 0);
            toDateTxt.Mask = "";
            toDateTxt.Name = "toDateTxt";
            toDateTxt.RightToLeft = RightToLeft.No;
            toDateTxt.Size = new Size(67, 20);
            toDateTxt.TabIndex = 9;
            toDateTxt.TextAlign = HorizontalAlignment.Right;
            toDateTxt.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            // 
            // toDateClearBtn
            // 
            toDateClearBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            toDateClearBtn.BackColor = Color.Transparent;
            toDateClearBtn.FlatAppearance.BorderSize = 0;
            toDateClearBtn.FlatStyle = FlatStyle.Flat;
            toDateClearBtn.Font = new Font("", 9.2F);
            toDateClearBtn.ForeColor = Color.FromArgb(26, 46, 53);
            toDateClearBtn.Image = Properties.Resources.Cancel16x16;
            toDateClearBtn.Location = new Point(0, 1);
            toDateClearBtn.Margin = new Padding(3, 0, 0, 0);
            toDateClearBtn.Name = "toDateClearBtn";
            toDateClearBtn.Size = new Size(20, 22);
            toDateClearBtn.TabIndex = 243;
            toDateClearBtn.UseVisualStyleBackColor = false;
            // 
            // btnSearch
            // 
            btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSearch.BackColor = Color.Transparent;
            btnSearch.BackgroundImage = Properties.Resources.Search24x24;
            btnSearch.BackgroundImageLayout = ImageLayout.None;
            btnSearch.FlatAppearance.BorderSize = 0;
            btnSearch.FlatStyle = FlatStyle.Flat;
            btnSearch.Font = new Font("", 9.2F);
            btnSearch.ForeColor = Color.FromArgb(26, 46, 53);
            btnSearch.ImageAlign = ContentAlignment.MiddleLeft;
            btnSearch.Location = new Point(261, 315);
            btnSearch.Margin = new Padding(3, 0, 0, 0);
            btnSearch.Name = "btnSearch";
            btnSearch.RightToLeft = RightToLeft.No;
            btnSearch.Size = new Size(24, 24);
            btnSearch.TabIndex = 5;
            btnSearch.TextAlign = ContentAlignment.MiddleRight;
            btnSearch.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnSearch.UseVisualStyleBackColor = false;
            // 
            // searchPnl
            // 
            searchPnl.AutoSize = true;
            searchPnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            searchPnl.BackColor = Color.FromArgb(232, 240, 242);
            searchPnl.Controls.Add(txtLiveSearch);
            searchPnl.Controls.Add(btnCancelSearch);
            searchPnl.Font = new Font("", 9.2F);
            searchPnl.ForeColor = Color.FromArgb(26, 46, 53);
            searchPnl.Location = new Point(6, 283);
            searchPnl.Margin = new Padding(3, 0, 0, 0);
            searchPnl.Name = "searchPnl";
            searchPnl.Padding = new Padding(0, 1, 0, 0);
            searchPnl.Size = new Size(177, 25);
            searchPnl.TabIndex = 24;
            // 
            // txtLiveSearch
            // 
            txtLiveSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtLiveSearch.BackColor = SystemColors.Window;
            txtLiveSearch.BorderStyle = BorderStyle.None;
            txtLiveSearch.Font = new Font("", 9.2F);
            txtLiveSearch.ForeColor = Color.FromArgb(26, 46, 53);
            txtLiveSearch.Location = new Point(27, 4);
            txtLiveSearch.Margin = new Padding(15, 3, 0, 0);
            txtLiveSearch.Name = "txtLiveSearch";
            txtLiveSearch.PlaceholderText = "";
            txtLiveSearch.Size = new Size(135, 20);
            txtLiveSearch.TabIndex = 22;
            // 
            // btnCancelSearch
            // 
            btnCancelSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancelSearch.BackColor = Color.Transparent;
            btnCancelSearch.FlatAppearance.BorderSize = 0;
            btnCancelSearch.FlatStyle = FlatStyle.Flat;
            btnCancelSearch.Font = new Font("", 9.2F);
            btnCancelSearch.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancelSearch.Image = Properties.Resources.Cancel16x16;
            btnCancelSearch.ImageAlign = ContentAlignment.MiddleLeft;
            btnCancelSearch.Location = new Point(0, 1);
            btnCancelSearch.Margin = new Padding(3, 0, 0, 0);
            btnCancelSearch.Name = "btnCancelSearch";
            btnCancelSearch.Size = new Size(24, 24);
            btnCancelSearch.TabIndex = 1;
            btnCancelSearch.TextAlign = ContentAlignment.MiddleRight;
            btnCancelSearch.UseVisualStyleBackColor = false;
            // 
            // btnAdd
            // 
            btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAdd.BackColor = Color.Transparent;
            btnAdd.BackgroundImage = Properties.Resources.Add24x24;
            btnAdd.BackgroundImageLayout = ImageLayout.None;
            btnAdd.FlatAppearance.BorderSize = 0;
            btnAdd.FlatStyle = FlatStyle.Flat;
            btnAdd.Font = new Font("", 9.2F);
            btnAdd.ForeColor = Color.FromArgb(26, 46, 53);
            btnAdd.ImageAlign = ContentAlignment.MiddleLeft;
            btnAdd.Location = new Point(81, 315);
            btnAdd.Margin = new Padding(3, 0, 0, 0);
            btnAdd.Name = "btnAdd";
            btnAdd.RightToLeft = RightToLeft.No;
            btnAdd.Size = new Size(24, 24);
            btnAdd.TabIndex = 7;
            btnAdd.TextAlign = ContentAlignment.MiddleRight;
            btnAdd.UseVisualStyleBackColor = false;
            // 
            // btnDel
            // 
            btnDel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDel.BackColor = Color.Transparent;
            btnDel.BackgroundImage = Properties.Resources.Del24x24;
            btnDel.BackgroundImageLayout = ImageLayout.None;
            btnDel.FlatAppearance.BorderSize = 0;
            btnDel.FlatStyle = FlatStyle.Flat;
            btnDel.Font = new Font("", 9.2F);
            btnDel.ForeColor = Color.FromArgb(26, 46, 53);
            btnDel.ImageAlign = ContentAlignment.MiddleLeft;
            btnDel.Location = new Point(54, 315);
            btnDel.Margin = new Padding(3, 0, 0, 0);
            btnDel.Name = "btnDel";
            btnDel.RightToLeft = RightToLeft.No;
            btnDel.Size = new Size(24, 24);
            btnDel.TabIndex = 8;
            btnDel.TextAlign = ContentAlignment.MiddleRight;
            btnDel.UseVisualStyleBackColor = false;
            // 
            // btnView
            // 
            btnView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnView.BackColor = Color.Transparent;
            btnView.BackgroundImage = Properties.Resources.Documents24x24;
            btnView.BackgroundImageLayout = ImageLayout.None;
            btnView.FlatAppearance.BorderSize = 0;
            btnView.FlatStyle = FlatStyle.Flat;
            btnView.Font = new Font("", 9.2F);
            btnView.ForeColor = Color.FromArgb(26, 46, 53);
            btnView.ImageAlign = ContentAlignment.MiddleLeft;
            btnView.Location = new Point(27, 315);
            btnView.Margin = new Padding(3, 0, 0, 0);
            btnView.Name = "btnView";
            btnView.RightToLeft = RightToLeft.No;
            btnView.Size = new Size(24, 24);
            btnView.TabIndex = 9;
            btnView.TextAlign = ContentAlignment.MiddleRight;
            btnView.UseVisualStyleBackColor = false;
            // 
            // btnEdit
            // 
            btnEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnEdit.BackColor = Color.Transparent;
            btnEdit.BackgroundImage = Properties.Resources.Edit24x24;
            btnEdit.BackgroundImageLayout = ImageLayout.None;
            btnEdit.FlatAppearance.BorderSize = 0;
            btnEdit.FlatStyle = FlatStyle.Flat;
            btnEdit.Font = new Font("", 9.2F);
            btnEdit.ForeColor = Color.FromArgb(26, 46, 53);
            btnEdit.ImageAlign = ContentAlignment.MiddleLeft;
            btnEdit.Location = new Point(0, 315);
            btnEdit.Margin = new Padding(3, 0, 0, 0);
            btnEdit.Name = "btnEdit";
            btnEdit.RightToLeft = RightToLeft.No;
            btnEdit.Size = new Size(24, 24);
            btnEdit.TabIndex = 10;
            btnEdit.TextAlign = ContentAlignment.MiddleRight;
            btnEdit.UseVisualStyleBackColor = false;
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRefresh.BackColor = Color.Transparent;
            btnRefresh.BackgroundImage = Properties.Resources.Refresh24x24;
            btnRefresh.BackgroundImageLayout = ImageLayout.None;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.FlatStyle = FlatStyle.Flat;
            btnRefresh.Font = new Font("", 9.2F);
            btnRefresh.ForeColor = Color.FromArgb(26, 46, 53);
            btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            btnRefresh.Location = new Point(72, 339);
            btnRefresh.Margin = new Padding(3, 0, 0, 0);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.RightToLeft = RightToLeft.No;
            btnRefresh.Size = new Size(24, 24);
            btnRefresh.TabIndex = 15;
            btnRefresh.TextAlign = ContentAlignment.MiddleRight;
            btnRefresh.UseVisualStyleBackColor = false;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSave.BackColor = Color.Transparent;
            btnSave.BackgroundImage = Properties.Resources.Save24x24;
            btnSave.BackgroundImageLayout = ImageLayout.None;
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font("", 9.2F);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.ImageAlign = ContentAlignment.MiddleLeft;
            btnSave.Location = new Point(261, 339);
            btnSave.Margin = new Padding(3, 0, 0, 0);
            btnSave.Name = "btnSave";
            btnSave.RightToLeft = RightToLeft.No;
            btnSave.Size = new Size(24, 24);
            btnSave.TabIndex = 11;
            btnSave.TextAlign = ContentAlignment.MiddleRight;
            btnSave.UseVisualStyleBackColor = false;
            // 
            // btnQuickPrint
            // 
            btnQuickPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnQuickPrint.BackColor = Color.Transparent;
            btnQuickPrint.BackgroundImage = Properties.Resources.Print24x24;
            btnQuickPrint.BackgroundImageLayout = ImageLayout.None;
            btnQuickPrint.FlatAppearance.BorderSize = 0;
            btnQuickPrint.FlatStyle = FlatStyle.Flat;
            btnQuickPrint.Font = new Font("", 9.2F);
            btnQuickPrint.ForeColor = Color.FromArgb(26, 46, 53);
            btnQuickPrint.ImageAlign = ContentAlignment.MiddleLeft;
            btnQuickPrint.Location = new Point(180, 363);
            btnQuickPrint.Margin = new Padding(3, 0, 0, 0);
            btnQuickPrint.Name = "btnQuickPrint";
            btnQuickPrint.RightToLeft = RightToLeft.No;
            btnQuickPrint.Size = new Size(24, 24);
            btnQuickPrint.TabIndex = 20;
            btnQuickPrint.TextAlign = ContentAlignment.MiddleRight;
            btnQuickPrint.UseVisualStyleBackColor = false;
            // 
            // btnPrintWithTemplate
            // 
            btnPrintWithTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnPrintWithTemplate.BackColor = Color.Transparent;
            btnPrintWithTemplate.BackgroundImage = Properties.Resources.Print_Preview24x24;
            btnPrintWithTemplate.BackgroundImageLayout = ImageLayout.None;
            btnPrintWithTemplate.FlatAppearance.BorderSize = 0;
            btnPrintWithTemplate.FlatStyle = FlatStyle.Flat;
            btnPrintWithTemplate.Font = new Font("", 9.2F);
            btnPrintWithTemplate.ForeColor = Color.FromArgb(26, 46, 53);
            btnPrintWithTemplate.ImageAlign = ContentAlignment.MiddleLeft;
            btnPrintWithTemplate.Location = new Point(153, 363);
            btnPrintWithTemplate.Margin = new Padding(3, 0, 0, 0);
            btnPrintWithTemplate.Name = "btnPrintWithTemplate";
            btnPrintWithTemplate.RightToLeft = RightToLeft.No;
            btnPrintWithTemplate.Size = new Size(24, 24);
            btnPrintWithTemplate.TabIndex = 21;
            btnPrintWithTemplate.TextAlign = ContentAlignment.MiddleRight;
            btnPrintWithTemplate.UseVisualStyleBackColor = false;
            // 
            // btnPaymentMaturityCalculate
            // 
            btnPaymentMaturityCalculate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnPaymentMaturityCalculate.BackColor = Color.Transparent;
            btnPaymentMaturityCalculate.BackgroundImage = Properties.Resources.Calculator24x24;
            btnPaymentMaturityCalculate.BackgroundImageLayout = ImageLayout.None;
            btnPaymentMaturityCalculate.FlatAppearance.BorderSize = 0;
            btnPaymentMaturityCalculate.FlatStyle = FlatStyle.Flat;
            btnPaymentMaturityCalculate.Font = new Font("", 9.2F);
            btnPaymentMaturityCalculate.ForeColor = Color.FromArgb(26, 46, 53);
            btnPaymentMaturityCalculate.ImageAlign = ContentAlignment.MiddleLeft;
            btnPaymentMaturityCalculate.Location = new Point(207, 363);
            btnPaymentMaturityCalculate.Margin = new Padding(3, 0, 0, 0);
            btnPaymentMaturityCalculate.Name = "btnPaymentMaturityCalculate";
            btnPaymentMaturityCalculate.RightToLeft = RightToLeft.No;
            btnPaymentMaturityCalculate.Size = new Size(24, 24);
            btnPaymentMaturityCalculate.TabIndex = 19;
            btnPaymentMaturityCalculate.TextAlign = ContentAlignment.MiddleRight;
            btnPaymentMaturityCalculate.UseVisualStyleBackColor = false;
            // 
            // btnInvoiceSettlement
            // 
            btnInvoiceSettlement.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnInvoiceSettlement.BackColor = Color.Transparent;
            btnInvoiceSettlement.BackgroundImage = Properties.Resources.Money24x24;
            btnInvoiceSettlement.BackgroundImageLayout = ImageLayout.None;
            btnInvoiceSettlement.FlatAppearance.BorderSize = 0;
            btnInvoiceSettlement.FlatStyle = FlatStyle.Flat;
            btnInvoiceSettlement.Font = new Font("", 9.2F);
            btnInvoiceSettlement.ForeColor = Color.FromArgb(26, 46, 53);
            btnInvoiceSettlement.ImageAlign = ContentAlignment.MiddleLeft;
            btnInvoiceSettlement.Location = new Point(234, 363);
            btnInvoiceSettlement.Margin = new Padding(3, 0, 0, 0);
            btnInvoiceSettlement.Name = "btnInvoiceSettlement";
            btnInvoiceSettlement.RightToLeft = RightToLeft.No;
            btnInvoiceSettlement.Size = new Size(24, 24);
            btnInvoiceSettlement.TabIndex = 18;
            btnInvoiceSettlement.TextAlign = ContentAlignment.MiddleRight;
            btnInvoiceSettlement.UseVisualStyleBackColor = false;
            // 
            // btnProfileView
            // 
            btnProfileView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnProfileView.BackColor = Color.Transparent;
            btnProfileView.BackgroundImage = Properties.Resources.Notepad24x24;
            btnProfileView.BackgroundImageLayout = ImageLayout.None;
            btnProfileView.FlatAppearance.BorderSize = 0;
            btnProfileView.FlatStyle = FlatStyle.Flat;
            btnProfileView.Font = new Font("", 9.2F);
            btnProfileView.ForeColor = Color.FromArgb(26, 46, 53);
            btnProfileView.ImageAlign = ContentAlignment.MiddleLeft;
            btnProfileView.Location = new Point(45, 339);
            btnProfileView.Margin = new Padding(3, 0, 0, 0);
            btnProfileView.Name = "btnProfileView";
            btnProfileView.RightToLeft = RightToLeft.No;
            btnProfileView.Size = new Size(24, 24);
            btnProfileView.TabIndex = 16;
            btnProfileView.TextAlign = ContentAlignment.MiddleRight;
            btnProfileView.UseVisualStyleBackColor = false;
            // 
            // btnToPDF
            // 
            btnToPDF.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnToPDF.BackColor = Color.Transparent;
            btnToPDF.BackgroundImage = Properties.Resources.pdfExport24x24;
            btnToPDF.BackgroundImageLayout = ImageLayout.None;
            btnToPDF.FlatAppearance.BorderSize = 0;
            btnToPDF.FlatStyle = FlatStyle.Flat;
            btnToPDF.Font = new Font("", 9.2F);
            btnToPDF.ForeColor = Color.FromArgb(26, 46, 53);
            btnToPDF.ImageAlign = ContentAlignment.MiddleLeft;
            btnToPDF.Location = new Point(99, 363);
            btnToPDF.Margin = new Padding(3, 0, 0, 0);
            btnToPDF.Name = "btnToPDF";
            btnToPDF.RightToLeft = RightToLeft.No;
            btnToPDF.Size = new Size(24, 24);
            btnToPDF.TabIndex = 23;
            btnToPDF.TextAlign = ContentAlignment.MiddleRight;
            btnToPDF.UseVisualStyleBackColor = false;
            // 
            // btnToExcel
            // 
            btnToExcel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnToExcel.BackColor = Color.Transparent;
            btnToExcel.BackgroundImage = Properties.Resources.Excel24x24;
            btnToExcel.BackgroundImageLayout = ImageLayout.None;
            btnToExcel.FlatAppearance.BorderSize = 0;
            btnToExcel.FlatStyle = FlatStyle.Flat;
            btnToExcel.Font = new Font("", 9.2F);
            btnToExcel.ForeColor = Color.FromArgb(26, 46, 53);
            btnToExcel.ImageAlign = ContentAlignment.MiddleLeft;
            btnToExcel.Location = new Point(72, 363);
            btnToExcel.Margin = new Padding(3, 0, 0, 0);
            btnToExcel.Name = "btnToExcel";
            btnToExcel.RightToLeft = RightToLeft.No;
            btnToExcel.Size = new Size(24, 24);
            btnToExcel.TabIndex = 24;
            btnToExcel.TextAlign = ContentAlignment.MiddleRight;
            btnToExcel.UseVisualStyleBackColor = false;
            // 
            // btnToChart
            // 
            btnToChart.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnToChart.BackColor = Color.Transparent;
            btnToChart.BackgroundImage = Properties.Resources.DataChart24x24;
            btnToChart.BackgroundImageLayout = ImageLayout.None;
            btnToChart.FlatAppearance.BorderSize = 0;
            btnToChart.FlatStyle = FlatStyle.Flat;
            btnToChart.Font = new Font("", 9.2F);
            btnToChart.ForeColor = Color.FromArgb(26, 46, 53);
            btnToChart.ImageAlign = ContentAlignment.MiddleLeft;
            btnToChart.Location = new Point(45, 363);
            btnToChart.Margin = new Padding(3, 0, 0, 0);
            btnToChart.Name = "btnToChart";
            btnToChart.RightToLeft = RightToLeft.No;
            btnToChart.Size = new Size(24, 24);
            btnToChart.TabIndex = 25;
            btnToChart.TextAlign = ContentAlignment.MiddleRight;
            btnToChart.UseVisualStyleBackColor = false;
            // 
            // stsLbl
            // 
            stsLbl.AutoSize = true;
            stsLbl.BackColor = Color.Transparent;
            stsLbl.Font = new Font("", 9.2F);
            stsLbl.ForeColor = Color.FromArgb(26, 46, 53);
            stsLbl.Location = new Point(3, 1);
            stsLbl.Margin = new Padding(3, 0, 0, 0);
            stsLbl.Name = "stsLbl";
            stsLbl.RightToLeft = RightToLeft.Yes;
            stsLbl.Size = new Size(31, 22);
            stsLbl.TabIndex = 44;
            stsLbl.Text = "";
            stsLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnExit
            // 
            btnExit.BackColor = Color.Transparent;
            btnExit.BackgroundImage = Properties.Resources.Exit24x24;
            btnExit.BackgroundImageLayout = ImageLayout.None;
            btnExit.FlatAppearance.BorderSize = 0;
            btnExit.FlatStyle = FlatStyle.Flat;
            btnExit.Font = new Font("", 9.2F);
            btnExit.ForeColor = Color.FromArgb(26, 46, 53);
            btnExit.ImageAlign = ContentAlignment.MiddleLeft;
            btnExit.Location = new Point(2, 0);
            btnExit.Margin = new Padding(2, 0, 1, 0);
            btnExit.Name = "btnExit";
            btnExit.RightToLeft = RightToLeft.No;
            btnExit.Size = new Size(24, 27);
            btnExit.TabIndex = 20;
            btnExit.TextAlign = ContentAlignment.MiddleRight;
            btnExit.UseVisualStyleBackColor = false;
            // 
            // btnHelp
            // 
            btnHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnHelp.BackColor = Color.Transparent;
            btnHelp.BackgroundImage = Properties.Resources.Question24x24;
            btnHelp.BackgroundImageLayout = ImageLayout.None;
            btnHelp.FlatAppearance.BorderSize = 0;
            btnHelp.FlatStyle = FlatStyle.Flat;
            btnHelp.Font = new Font("", 9.2F);
            btnHelp.ForeColor = Color.FromArgb(26, 46, 53);
            btnHelp.ImageAlign = ContentAlignment.MiddleLeft;
            btnHelp.Location = new Point(18, 363);
            btnHelp.Margin = new Padding(3, 0, 0, 0);
            btnHelp.Name = "btnHelp";
            btnHelp.RightToLeft = RightToLeft.No;
            btnHelp.Size = new Size(24, 24);
            btnHelp.TabIndex = 26;
            btnHelp.TextAlign = ContentAlignment.MiddleRight;
            btnHelp.UseVisualStyleBackColor = false;
            // 
            // mainFlowPanel
            // 
            mainFlowPanel.BackColor = Color.FromArgb(232, 240, 242);
            mainFlowPanel.Controls.Add(fromDatePicker);
            mainFlowPanel.Controls.Add(toDatePicker);
            mainFlowPanel.Controls.Add(btnSelectPerson);
            mainFlowPanel.Controls.Add(selectedPersonTxt);
            mainFlowPanel.Controls.Add(btnSelectProduct);
            mainFlowPanel.Controls.Add(selectedProductTxt);
            mainFlowPanel.Controls.Add(pnlCmbSelectType);
            mainFlowPanel.Controls.Add(pnlCmbSelectType2);
            mainFlowPanel.Controls.Add(pnlCmbSelectType3);
            mainFlowPanel.Controls.Add(pnlCmbDatePeriod);
            mainFlowPanel.Controls.Add(pnlCmbLevel);
            mainFlowPanel.Controls.Add(chkShowItem);
            mainFlowPanel.Controls.Add(chkShowItem2);
            mainFlowPanel.Controls.Add(chkShowItem3);
            mainFlowPanel.Controls.Add(searchPnl);
            mainFlowPanel.Controls.Add(btnSearch);
            mainFlowPanel.Controls.Add(btnCustom1);
            mainFlowPanel.Controls.Add(btnCopy);
            mainFlowPanel.Controls.Add(btnPaste);
            mainFlowPanel.Controls.Add(btnAdd);
            mainFlowPanel.Controls.Add(btnDel);
            mainFlowPanel.Controls.Add(btnView);
            mainFlowPanel.Controls.Add(btnEdit);
            mainFlowPanel.Controls.Add(btnSave);
            mainFlowPanel.Controls.Add(btnToInvoice);
            mainFlowPanel.Controls.Add(btnFromExcel);
            mainFlowPanel.Controls.Add(btnFromExcelDetails);
            mainFlowPanel.Controls.Add(btnCustom2);
            mainFlowPanel.Controls.Add(btnCustom3);
            mainFlowPanel.Controls.Add(btnCustom4);
            mainFlowPanel.Controls.Add(btnRefresh);
            mainFlowPanel.Controls.Add(btnProfileView);
            mainFlowPanel.Controls.Add(btnPersonWorkSheet);
            mainFlowPanel.Controls.Add(btnAccountTurnover);
            mainFlowPanel.Controls.Add(btnInvoiceSettlement);
            mainFlowPanel.Controls.Add(btnPaymentMaturityCalculate);
            mainFlowPanel.Controls.Add(btnQuickPrint);
            mainFlowPanel.Controls.Add(btnPrintWithTemplate);
            mainFlowPanel.Controls.Add(btnDownload);
            mainFlowPanel.Controls.Add(btnToPDF);
            mainFlowPanel.Controls.Add(btnToExcel);
            mainFlowPanel.Controls.Add(btnToChart);
            mainFlowPanel.Controls.Add(btnHelp);
            mainFlowPanel.Controls.Add(statusPnl);
            mainFlowPanel.Dock = DockStyle.Fill;
            mainFlowPanel.Font = new Font("", 9.2F);
            mainFlowPanel.ForeColor = Color.FromArgb(26, 46, 53);
            mainFlowPanel.Location = new Point(28, 0);
            mainFlowPanel.Margin = new Padding(0);
            mainFlowPanel.Name = "mainFlowPanel";
            mainFlowPanel.RightToLeft = RightToLeft.Yes;
            mainFlowPanel.Size = new Size(288, 27);
            mainFlowPanel.TabIndex = 0;
            // 
            // toDatePicker
            // 
            toDatePicker.AutoSize = true;
            toDatePicker.Controls.Add(toDateBtn);
            toDatePicker.Controls.Add(toDateTxt);
            toDatePicker.Controls.Add(toDateClearBtn);
            toDatePicker.Location = new Point(12, 0);
            toDatePicker.Margin = new Padding(3, 0, 0, 0);
            toDatePicker.Name = "toDatePicker";
            toDatePicker.Padding = new Padding(0, 1, 0, 0);
            toDatePicker.Size = new Size(135, 25);
            toDatePicker.TabIndex = 259;
            // 
            // btnSelectPerson
            // 
            btnSelectPerson.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectPerson.BackColor = Color.Transparent;
            btnSelectPerson.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectPerson.BackgroundImageLayout = ImageLayout.None;
            btnSelectPerson.FlatAppearance.BorderSize = 0;
            btnSelectPerson.FlatStyle = FlatStyle.Flat;
            btnSelectPerson.Font = new Font("", 9.2F);
            btnSelectPerson.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectPerson.Location = new Point(180, 25);
            btnSelectPerson.Margin = new Padding(3, 0, 0, 0);
            btnSelectPerson.Name = "btnSelectPerson";
            btnSelectPerson.RightToLeft = RightToLeft.No;
            btnSelectPerson.Size = new Size(105, 24);
            btnSelectPerson.TabIndex = 0;
            btnSelectPerson.Text = "";
            btnSelectPerson.TextAlign = ContentAlignment.MiddleRight;
            btnSelectPerson.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnSelectPerson.UseVisualStyleBackColor = false;
            // 
            // selectedPersonTxt
            // 
            selectedPersonTxt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            selectedPersonTxt.BackColor = SystemColors.Window;
            selectedPersonTxt.BorderStyle = BorderStyle.None;
            selectedPersonTxt.Font = new Font("", 9.2F);
            selectedPersonTxt.ForeColor = Color.FromArgb(26, 46, 53);
            selectedPersonTxt.Location = new Point(18, 52);
            selectedPersonTxt.Margin = new Padding(3, 3, 0, 0);
            selectedPersonTxt.Name = "selectedPersonTxt";
            selectedPersonTxt.ReadOnly = true;
            selectedPersonTxt.Size = new Size(267, 20);
            selectedPersonTxt.TabIndex = 242;
            // 
            // btnSelectProduct
            // 
            btnSelectProduct.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectProduct.BackColor = Color.Transparent;
            btnSelectProduct.BackgroundImage = Properties.Resources.Wizard24x24;
            btnSelectProduct.BackgroundImageLayout = ImageLayout.None;
            btnSelectProduct.FlatAppearance.BorderSize = 0;
            btnSelectProduct.FlatStyle = FlatStyle.Flat;
            btnSelectProduct.Font = new Font("", 9.2F);
            btnSelectProduct.ForeColor = Color.FromArgb(26, 46, 53);
            btnSelectProduct.Location = new Point(189, 72);
            btnSelectProduct.Margin = new Padding(3, 0, 0, 0);
            btnSelectProduct.Name = "btnSelectProduct";
            btnSelectProduct.RightToLeft = RightToLeft.No;
            btnSelectProduct.Size = new Size(96, 24);
            btnSelectProduct.TabIndex = 1;
            btnSelectProduct.Text = "";
            btnSelectProduct.TextAlign = ContentAlignment.MiddleRight;
            btnSelectProduct.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnSelectProduct.UseVisualStyleBackColor = false;
            // 
            // selectedProductTxt
            // 
            selectedProductTxt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            selectedProductTxt.BackColor = SystemColors.Window;
            selectedProductTxt.BorderStyle = BorderStyle.None;
            selectedProductTxt.Font = new Font("", 9.2F);
            selectedProductTxt.ForeColor = Color.FromArgb(26, 46, 53);
            selectedProductTxt.Location = new Point(18, 75);
            selectedProductTxt.Margin = new Padding(3, 3, 0, 0);
            selectedProductTxt.Name = "selectedProductTxt";
            selectedProductTxt.ReadOnly = true;
            selectedProductTxt.Size = new Size(168, 20);
            selectedProductTxt.TabIndex = 245;
            // 
            // pnlCmbSelectType
            // 
            pnlCmbSelectType.AutoSize = true;
            pnlCmbSelectType.Controls.Add(selectTypeLbl);
            pnlCmbSelectType.Controls.Add(cmbSelectType);
            pnlCmbSelectType.Location = new Point(72, 99);
            pnlCmbSelectType.Name = "pnlCmbSelectType";
            pnlCmbSelectType.Size = new Size(213, 25);
            pnlCmbSelectType.TabIndex = 261;
            // 
            // selectTypeLbl
            // 
            selectTypeLbl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            selectTypeLbl.AutoSize = true;
            selectTypeLbl.BackColor = Color.Transparent;
            selectTypeLbl.Font = new Font("", 9.2F);
            selectTypeLbl.ForeColor = Color.FromArgb(26, 46, 53);
            selectTypeLbl.Location = new Point(144, 1);
            selectTypeLbl.Margin = new Padding(3, 1, 0, 0);
            selectTypeLbl.Name = "selectTypeLbl";
            selectTypeLbl.Padding = new Padding(0, 2, 0, 0);
            selectTypeLbl.Size = new Size(66, 24);
            selectTypeLbl.TabIndex = 0;
            selectTypeLbl.Text = "";
            // 
            // cmbSelectType
            // 
            cmbSelectType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbSelectType.BackColor = Color.FromArgb(255, 255, 255);
            cmbSelectType.DrawMode = DrawMode.OwnerDrawFixed;
            cmbSelectType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSelectType.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSelectType.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbSelectType.FlatStyle = FlatStyle.Flat;
            cmbSelectType.Font = new Font("", 9.2F);
            cmbSelectType.ForeColor = Color.FromArgb(26, 46, 53);
            cmbSelectType.FormattingEnabled = true;
            cmbSelectType.IntegralHeight = false;
            cmbSelectType.ItemHeight = 19;
            cmbSelectType.Location = new Point(0, 0);
            cmbSelectType.Margin = new Padding(3, 0, 0, 0);
            cmbSelectType.MaxDropDownItems = 15;
            cmbSelectType.Name = "cmbSelectType";
            cmbSelectType.Size = new Size(141, 25);
            cmbSelectType.TabIndex = 18;
            // 
            // pnlCmbSelectType2
            // 
            pnlCmbSelectType2.AutoSize = true;
            pnlCmbSelectType2.Controls.Add(selectTypeLbl2);
            pnlCmbSelectType2.Controls.Add(cmbSelectType2);
            pnlCmbSelectType2.Location = new Point(105, 130);
            pnlCmbSelectType2.Name = "pnlCmbSelectType2";
            pnlCmbSelectType2.Size = new Size(180, 25);
            pnlCmbSelectType2.TabIndex = 262;
            // 
            // selectTypeLbl2
            // 
            selectTypeLbl2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            selectTypeLbl2.AutoSize = true;
            selectTypeLbl2.BackColor = Color.Transparent;
            selectTypeLbl2.Font = new Font("", 9.2F);
            selectTypeLbl2.ForeColor = Color.FromArgb(26, 46, 53);
            selectTypeLbl2.Location = new Point(111, 1);
            selectTypeLbl2.Margin = new Padding(3, 1, 0, 0);
            selectTypeLbl2.Name = "selectTypeLbl2";
            selectTypeLbl2.Padding = new Padding(0, 2, 0, 0);
            selectTypeLbl2.Size = new Size(66, 24);
            selectTypeLbl2.TabIndex = 0;
            selectTypeLbl2.Text = "";
            // 
            // cmbSelectType2
            // 
            cmbSelectType2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbSelectType2.BackColor = Color.FromArgb(255, 255, 255);
            cmbSelectType2.DrawMode = DrawMode.OwnerDrawFixed;
            cmbSelectType2.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSelectType2.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSelectType2.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbSelectType2.FlatStyle = FlatStyle.Flat;
            cmbSelectType2.Font = new Font("", 9.2F);
            cmbSelectType2.ForeColor = Color.FromArgb(26, 46, 53);
            cmbSelectType2.FormattingEnabled = true;
            cmbSelectType2.IntegralHeight = false;
            cmbSelectType2.ItemHeight = 19;
            cmbSelectType2.Location = new Point(0, 0);
            cmbSelectType2.Margin = new Padding(3, 0, 0, 0);
            cmbSelectType2.MaxDropDownItems = 15;
            cmbSelectType2.Name = "cmbSelectType2";
            cmbSelectType2.Size = new Size(108, 25);
            cmbSelectType2.TabIndex = 257;
            // 
            // pnlCmbSelectType3
            // 
            pnlCmbSelectType3.AutoSize = true;
            pnlCmbSelectType3.Controls.Add(selectTypeLbl3);
            pnlCmbSelectType3.Controls.Add(cmbSelectType3);
            pnlCmbSelectType3.Location = new Point(78, 161);
            pnlCmbSelectType3.Name = "pnlCmbSelectType3";
            pnlCmbSelectType3.Size = new Size(207, 25);
            pnlCmbSelectType3.TabIndex = 263;
            // 
            // selectTypeLbl3
            // 
            selectTypeLbl3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            selectTypeLbl3.AutoSize = true;
            selectTypeLbl3.BackColor = Color.Transparent;
            selectTypeLbl3.Font = new Font("", 9.2F);
            selectTypeLbl3.ForeColor = Color.FromArgb(26, 46, 53);
            selectTypeLbl3.Location = new Point(138, 0);
            selectTypeLbl3.Margin = new Padding(3, 0, 0, 0);
            selectTypeLbl3.Name = "selectTypeLbl3";
            selectTypeLbl3.Padding = new Padding(0, 2, 0, 0);
            selectTypeLbl3.Size = new Size(66, 24);
            selectTypeLbl3.TabIndex = 0;
            selectTypeLbl3.Text = "";
            // 
            // cmbSelectType3
            // 
            cmbSelectType3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbSelectType3.BackColor = Color.FromArgb(255, 255, 255);
            cmbSelectType3.DrawMode = DrawMode.OwnerDrawFixed;
            cmbSelectType3.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSelectType3.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSelectType3.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbSelectType3.FlatStyle = FlatStyle.Flat;
            cmbSelectType3.Font = new Font("", 9.2F);
            cmbSelectType3.ForeColor = Color.FromArgb(26, 46, 53);
            cmbSelectType3.FormattingEnabled = true;
            cmbSelectType3.IntegralHeight = false;
            cmbSelectType3.ItemHeight = 19;
            cmbSelectType3.Location = new Point(0, 0);
            cmbSelectType3.Margin = new Padding(3, 0, 0, 0);
            cmbSelectType3.MaxDropDownItems = 15;
            cmbSelectType3.Name = "cmbSelectType3";
            cmbSelectType3.Size = new Size(135, 25);
            cmbSelectType3.TabIndex = 18;
            // 
            // pnlCmbDatePeriod
            // 
            pnlCmbDatePeriod.AutoSize = true;
            pnlCmbDatePeriod.Controls.Add(datePeriodLbl);
            pnlCmbDatePeriod.Controls.Add(cmbDatePeriod);
            pnlCmbDatePeriod.Location = new Point(111, 192);
            pnlCmbDatePeriod.Name = "pnlCmbDatePeriod";
            pnlCmbDatePeriod.Size = new Size(174, 25);
            pnlCmbDatePeriod.TabIndex = 264;
            // 
            // datePeriodLbl
            // 
            datePeriodLbl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            datePeriodLbl.AutoSize = true;
            datePeriodLbl.BackColor = Color.Transparent;
            datePeriodLbl.Font = new Font("", 9.2F);
            datePeriodLbl.ForeColor = Color.FromArgb(26, 46, 53);
            datePeriodLbl.Location = new Point(119, 0);
            datePeriodLbl.Margin = new Padding(3, 0, 0, 0);
            datePeriodLbl.Name = "datePeriodLbl";
            datePeriodLbl.Padding = new Padding(0, 2, 0, 0);
            datePeriodLbl.Size = new Size(52, 24);
            datePeriodLbl.TabIndex = 0;
            datePeriodLbl.Text = "";
            // 
            // cmbDatePeriod
            // 
            cmbDatePeriod.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbDatePeriod.BackColor = Color.FromArgb(255, 255, 255);
            cmbDatePeriod.DrawMode = DrawMode.OwnerDrawFixed;
            cmbDatePeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDatePeriod.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbDatePeriod.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbDatePeriod.FlatStyle = FlatStyle.Flat;
            cmbDatePeriod.Font = new Font("", 9.2F);
            cmbDatePeriod.ForeColor = Color.FromArgb(26, 46, 53);
            cmbDatePeriod.FormattingEnabled = true;
            cmbDatePeriod.IntegralHeight = false;
            cmbDatePeriod.ItemHeight = 19;
            cmbDatePeriod.Location = new Point(0, 0);
            cmbDatePeriod.Margin = new Padding(3, 0, 0, 0);
            cmbDatePeriod.MaxDropDownItems = 15;
            cmbDatePeriod.Name = "cmbDatePeriod";
            cmbDatePeriod.Size = new Size(116, 25);
            cmbDatePeriod.TabIndex = 18;
            // 
            // pnlCmbLevel
            // 
            pnlCmbLevel.AutoSize = true;
            pnlCmbLevel.Controls.Add(levelLbl);
            pnlCmbLevel.Controls.Add(cmbLevel);
            pnlCmbLevel.Location = new Point(91, 223);
            pnlCmbLevel.Name = "pnlCmbLevel";
            pnlCmbLevel.Size = new Size(194, 25);
            pnlCmbLevel.TabIndex = 265;
            // 
            // levelLbl
            // 
            levelLbl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            levelLbl.AutoSize = true;
            levelLbl.BackColor = Color.Transparent;
            levelLbl.Font = new Font("", 9.2F);
            levelLbl.ForeColor = Color.FromArgb(26, 46, 53);
            levelLbl.Location = new Point(116, 0);
            levelLbl.Margin = new Padding(3, 0, 0, 0);
            levelLbl.Name = "levelLbl";
            levelLbl.Padding = new Padding(0, 2, 0, 0);
            levelLbl.Size = new Size(75, 24);
            levelLbl.TabIndex = 0;
            levelLbl.Text = "";
            // 
            // cmbLevel
            // 
            cmbLevel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbLevel.BackColor = Color.FromArgb(255, 255, 255);
            cmbLevel.DrawMode = DrawMode.OwnerDrawFixed;
            cmbLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbLevel.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbLevel.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbLevel.FlatStyle = FlatStyle.Flat;
            cmbLevel.Font = new Font("", 9.2F);
            cmbLevel.ForeColor = Color.FromArgb(26, 46, 53);
            cmbLevel.FormattingEnabled = true;
            cmbLevel.IntegralHeight = false;
            cmbLevel.ItemHeight = 19;
            cmbLevel.Location = new Point(0, 0);
            cmbLevel.Margin = new Padding(3, 0, 0, 0);
            cmbLevel.MaxDropDownItems = 15;
            cmbLevel.Name = "cmbLevel";
            cmbLevel.Size = new Size(113, 25);
            cmbLevel.TabIndex = 18;
            // 
            // chkShowItem
            // 
            chkShowItem.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkShowItem.AutoSize = true;
            chkShowItem.BackColor = Color.Transparent;
            chkShowItem.Checked = true;
            chkShowItem.CheckState = CheckState.Checked;
            chkShowItem.Font = new Font("", 9.2F);
            chkShowItem.ForeColor = Color.FromArgb(26, 46, 53);
            chkShowItem.Location = new Point(196, 254);
            chkShowItem.Margin = new Padding(6, 3, 3, 3);
            chkShowItem.Name = "chkShowItem";
            chkShowItem.RightToLeft = RightToLeft.No;
            chkShowItem.Size = new Size(86, 26);
            chkShowItem.TabIndex = 2;
            chkShowItem.Text = "";
            chkShowItem.UseVisualStyleBackColor = false;
            // 
            // chkShowItem2
            // 
            chkShowItem2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkShowItem2.AutoSize = true;
            chkShowItem2.BackColor = Color.Transparent;
            chkShowItem2.Checked = true;
            chkShowItem2.CheckState = CheckState.Checked;
            chkShowItem2.Font = new Font("", 9.2F);
            chkShowItem2.ForeColor = Color.FromArgb(26, 46, 53);
            chkShowItem2.Location = new Point(94, 254);
            chkShowItem2.Margin = new Padding(6, 3, 3, 3);
            chkShowItem2.Name = "chkShowItem2";
            chkShowItem2.RightToLeft = RightToLeft.No;
            chkShowItem2.Size = new Size(93, 26);
            chkShowItem2.TabIndex = 3;
            chkShowItem2.Text = "";
            chkShowItem2.UseVisualStyleBackColor = false;
            // 
            // chkShowItem3
            // 
            chkShowItem3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkShowItem3.AutoSize = true;
            chkShowItem3.BackColor = Color.Transparent;
            chkShowItem3.Checked = true;
            chkShowItem3.CheckState = CheckState.Checked;
            chkShowItem3.Font = new Font("", 9.2F);
            chkShowItem3.ForeColor = Color.FromArgb(26, 46, 53);
            chkShowItem3.Location = new Point(189, 286);
            chkShowItem3.Margin = new Padding(6, 3, 3, 3);
            chkShowItem3.Name = "chkShowItem3";
            chkShowItem3.RightToLeft = RightToLeft.No;
            chkShowItem3.Size = new Size(93, 26);
            chkShowItem3.TabIndex = 4;
            chkShowItem3.Text = "";
            chkShowItem3.UseVisualStyleBackColor = false;
            // 
            // btnCustom1
            // 
            btnCustom1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCustom1.BackColor = Color.Transparent;
            btnCustom1.BackgroundImage = Properties.Resources.Wizard24x24;
            btnCustom1.BackgroundImageLayout = ImageLayout.None;
            btnCustom1.FlatAppearance.BorderSize = 0;
            btnCustom1.FlatStyle = FlatStyle.Flat;
            btnCustom1.Font = new Font("", 9.2F);
            btnCustom1.ForeColor = Color.FromArgb(26, 46, 53);
            btnCustom1.Location = new Point(162, 315);
            btnCustom1.Margin = new Padding(3, 0, 0, 0);
            btnCustom1.Name = "btnCustom1";
            btnCustom1.RightToLeft = RightToLeft.No;
            btnCustom1.Size = new Size(96, 24);
            btnCustom1.TabIndex = 6;
            btnCustom1.Text = "";
            btnCustom1.TextAlign = ContentAlignment.MiddleRight;
            btnCustom1.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnCustom1.UseVisualStyleBackColor = false;
            // 
            // btnCopy
            // 
            btnCopy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCopy.BackColor = Color.Transparent;
            btnCopy.BackgroundImage = Properties.Resources.Copy24x24;
            btnCopy.BackgroundImageLayout = ImageLayout.None;
            btnCopy.FlatAppearance.BorderSize = 0;
            btnCopy.FlatStyle = FlatStyle.Flat;
            btnCopy.Font = new Font("", 9.2F);
            btnCopy.ForeColor = Color.FromArgb(26, 46, 53);
            btnCopy.ImageAlign = ContentAlignment.MiddleLeft;
            btnCopy.Location = new Point(135, 315);
            btnCopy.Margin = new Padding(3, 0, 0, 0);
            btnCopy.Name = "btnCopy";
            btnCopy.RightToLeft = RightToLeft.No;
            btnCopy.Size = new Size(24, 24);
            btnCopy.TabIndex = 266;
            btnCopy.TextAlign = ContentAlignment.MiddleRight;
            btnCopy.UseVisualStyleBackColor = false;
            // 
            // btnPaste
            // 
            btnPaste.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnPaste.BackColor = Color.Transparent;
            btnPaste.BackgroundImage = Properties.Resources.Paste24x24;
            btnPaste.BackgroundImageLayout = ImageLayout.None;
            btnPaste.FlatAppearance.BorderSize = 0;
            btnPaste.FlatStyle = FlatStyle.Flat;
            btnPaste.Font = new Font("", 9.2F);
            btnPaste.ForeColor = Color.FromArgb(26, 46, 53);
            btnPaste.ImageAlign = ContentAlignment.MiddleLeft;
            btnPaste.Location = new Point(108, 315);
            btnPaste.Margin = new Padding(3, 0, 0, 0);
            btnPaste.Name = "btnPaste";
            btnPaste.RightToLeft = RightToLeft.No;
            btnPaste.Size = new Size(24, 24);
            btnPaste.TabIndex = 267;
            btnPaste.TextAlign = ContentAlignment.MiddleRight;
            btnPaste.UseVisualStyleBackColor = false;
            // 
            // btnToInvoice
            // 
            btnToInvoice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnToInvoice.BackColor = Color.Transparent;
            btnToInvoice.BackgroundImage = Properties.Resources.New24x24;
            btnToInvoice.BackgroundImageLayout = ImageLayout.None;
            btnToInvoice.FlatAppearance.BorderSize = 0;
            btnToInvoice.FlatStyle = FlatStyle.Flat;
            btnToInvoice.Font = new Font("", 9.2F);
            btnToInvoice.ForeColor = Color.FromArgb(26, 46, 53);
            btnToInvoice.ImageAlign = ContentAlignment.MiddleLeft;
            btnToInvoice.Location = new Point(234, 339);
            btnToInvoice.Margin = new Padding(3, 0, 0, 0);
            btnToInvoice.Name = "btnToInvoice";
            btnToInvoice.RightToLeft = RightToLeft.No;
            btnToInvoice.Size = new Size(24, 24);
            btnToInvoice.TabIndex = 12;
            btnToInvoice.TextAlign = ContentAlignment.MiddleRight;
            btnToInvoice.UseVisualStyleBackColor = false;
            // 
            // btnFromExcel
            // 
            btnFromExcel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnFromExcel.BackColor = Color.Transparent;
            btnFromExcel.BackgroundImage = Properties.Resources.Import24x24;
            btnFromExcel.BackgroundImageLayout = ImageLayout.None;
            btnFromExcel.FlatAppearance.BorderSize = 0;
            btnFromExcel.FlatStyle = FlatStyle.Flat;
            btnFromExcel.Font = new Font("", 9.2F);
            btnFromExcel.ForeColor = Color.FromArgb(26, 46, 53);
            btnFromExcel.ImageAlign = ContentAlignment.MiddleLeft;
            btnFromExcel.Location = new Point(207, 339);
            btnFromExcel.Margin = new Padding(3, 0, 0, 0);
            btnFromExcel.Name = "btnFromExcel";
            btnFromExcel.RightToLeft = RightToLeft.No;
            btnFromExcel.Size = new Size(24, 24);
            btnFromExcel.TabIndex = 13;
            btnFromExcel.TextAlign = ContentAlignment.MiddleRight;
            btnFromExcel.UseVisualStyleBackColor = false;
            // 
            // btnFromExcelDetails
            // 
            btnFromExcelDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnFromExcelDetails.BackColor = Color.Transparent;
            btnFromExcelDetails.BackgroundImage = Properties.Resources.ImportDetails24x24;
            btnFromExcelDetails.BackgroundImageLayout = ImageLayout.None;
            btnFromExcelDetails.FlatAppearance.BorderSize = 0;
            btnFromExcelDetails.FlatStyle = FlatStyle.Flat;
            btnFromExcelDetails.Font = new Font("", 9.2F);
            btnFromExcelDetails.ForeColor = Color.FromArgb(26, 46, 53);
            btnFromExcelDetails.ImageAlign = ContentAlignment.MiddleLeft;
            btnFromExcelDetails.Location = new Point(180, 339);
            btnFromExcelDetails.Margin = new Padding(3, 0, 0, 0);
            btnFromExcelDetails.Name = "btnFromExcelDetails";
            btnFromExcelDetails.RightToLeft = RightToLeft.No;
            btnFromExcelDetails.Size = new Size(24, 24);
            btnFromExcelDetails.TabIndex = 14;
            btnFromExcelDetails.TextAlign = ContentAlignment.MiddleRight;
            btnFromExcelDetails.UseVisualStyleBackColor = false;
            // 
            // btnCustom2
            // 
            btnCustom2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCustom2.BackColor = Color.Transparent;
            btnCustom2.BackgroundImage = Properties.Resources.AppIcon24x24;
            btnCustom2.BackgroundImageLayout = ImageLayout.None;
            btnCustom2.FlatAppearance.BorderSize = 0;
            btnCustom2.FlatStyle = FlatStyle.Flat;
            btnCustom2.Font = new Font("", 9.2F);
            btnCustom2.ForeColor = Color.FromArgb(26, 46, 53);
            btnCustom2.ImageAlign = ContentAlignment.MiddleLeft;
            btnCustom2.Location = new Point(153, 339);
            btnCustom2.Margin = new Padding(3, 0, 0, 0);
            btnCustom2.Name = "btnCustom2";
            btnCustom2.RightToLeft = RightToLeft.No;
            btnCustom2.Size = new Size(24, 24);
            btnCustom2.TabIndex = 268;
            btnCustom2.TextAlign = ContentAlignment.MiddleRight;
            btnCustom2.UseVisualStyleBackColor = false;
            // 
            // btnCustom3
            // 
            btnCustom3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCustom3.BackColor = Color.Transparent;
            btnCustom3.BackgroundImage = Properties.Resources.AppIcon24x24;
            btnCustom3.BackgroundImageLayout = ImageLayout.None;
            btnCustom3.FlatAppearance.BorderSize = 0;
            btnCustom3.FlatStyle = FlatStyle.Flat;
            btnCustom3.Font = new Font("", 9.2F);
            btnCustom3.ForeColor = Color.FromArgb(26, 46, 53);
            btnCustom3.ImageAlign = ContentAlignment.MiddleLeft;
            btnCustom3.Location = new Point(126, 339);
            btnCustom3.Margin = new Padding(3, 0, 0, 0);
            btnCustom3.Name = "btnCustom3";
            btnCustom3.RightToLeft = RightToLeft.No;
            btnCustom3.Size = new Size(24, 24);
            btnCustom3.TabIndex = 269;
            btnCustom3.TextAlign = ContentAlignment.MiddleRight;
            btnCustom3.UseVisualStyleBackColor = false;
            // 
            // btnCustom4
            // 
            btnCustom4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCustom4.BackColor = Color.Transparent;
            btnCustom4.BackgroundImage = Properties.Resources.AppIcon24x24;
            btnCustom4.BackgroundImageLayout = ImageLayout.None;
            btnCustom4.FlatAppearance.BorderSize = 0;
            btnCustom4.FlatStyle = FlatStyle.Flat;
            btnCustom4.Font = new Font("", 9.2F);
            btnCustom4.ForeColor = Color.FromArgb(26, 46, 53);
            btnCustom4.ImageAlign = ContentAlignment.MiddleLeft;
            btnCustom4.Location = new Point(99, 339);
            btnCustom4.Margin = new Padding(3, 0, 0, 0);
            btnCustom4.Name = "btnCustom4";
            btnCustom4.RightToLeft = RightToLeft.No;
            btnCustom4.Size = new Size(24, 24);
            btnCustom4.TabIndex = 270;
            btnCustom4.TextAlign = ContentAlignment.MiddleRight;
            btnCustom4.UseVisualStyleBackColor = false;
            // 
            // btnPersonWorkSheet
            // 
            btnPersonWorkSheet.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnPersonWorkSheet.BackColor = Color.Transparent;
            btnPersonWorkSheet.BackgroundImage = Properties.Resources.Notes24x24;
            btnPersonWorkSheet.BackgroundImageLayout = ImageLayout.None;
            btnPersonWorkSheet.FlatAppearance.BorderSize = 0;
            btnPersonWorkSheet.FlatStyle = FlatStyle.Flat;
            btnPersonWorkSheet.Font = new Font("", 9.2F);
            btnPersonWorkSheet.ForeColor = Color.FromArgb(26, 46, 53);
            btnPersonWorkSheet.ImageAlign = ContentAlignment.MiddleLeft;
            btnPersonWorkSheet.Location = new Point(18, 339);
            btnPersonWorkSheet.Margin = new Padding(3, 0, 0, 0);
            btnPersonWorkSheet.Name = "btnPersonWorkSheet";
            btnPersonWorkSheet.RightToLeft = RightToLeft.No;
            btnPersonWorkSheet.Size = new Size(24, 24);
            btnPersonWorkSheet.TabIndex = 271;
            btnPersonWorkSheet.TextAlign = ContentAlignment.MiddleRight;
            btnPersonWorkSheet.UseVisualStyleBackColor = false;
            // 
            // btnAccountTurnover
            // 
            btnAccountTurnover.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAccountTurnover.BackColor = Color.Transparent;
            btnAccountTurnover.BackgroundImage = Properties.Resources.List2_24x24;
            btnAccountTurnover.BackgroundImageLayout = ImageLayout.None;
            btnAccountTurnover.FlatAppearance.BorderSize = 0;
            btnAccountTurnover.FlatStyle = FlatStyle.Flat;
            btnAccountTurnover.Font = new Font("", 9.2F);
            btnAccountTurnover.ForeColor = Color.FromArgb(26, 46, 53);
            btnAccountTurnover.ImageAlign = ContentAlignment.MiddleLeft;
            btnAccountTurnover.Location = new Point(261, 363);
            btnAccountTurnover.Margin = new Padding(3, 0, 0, 0);
            btnAccountTurnover.Name = "btnAccountTurnover";
            btnAccountTurnover.RightToLeft = RightToLeft.No;
            btnAccountTurnover.Size = new Size(24, 24);
            btnAccountTurnover.TabIndex = 17;
            btnAccountTurnover.TextAlign = ContentAlignment.MiddleRight;
            btnAccountTurnover.UseVisualStyleBackColor = false;
            // 
            // btnDownload
            // 
            btnDownload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDownload.BackColor = Color.Transparent;
            btnDownload.BackgroundImage = Properties.Resources.Download24x24;
            btnDownload.BackgroundImageLayout = ImageLayout.None;
            btnDownload.FlatAppearance.BorderSize = 0;
            btnDownload.FlatStyle = FlatStyle.Flat;
            btnDownload.Font = new Font("", 9.2F);
            btnDownload.ForeColor = Color.FromArgb(26, 46, 53);
            btnDownload.ImageAlign = ContentAlignment.MiddleLeft;
            btnDownload.Location = new Point(126, 363);
            btnDownload.Margin = new Padding(3, 0, 0, 0);
            btnDownload.Name = "btnDownload";
            btnDownload.RightToLeft = RightToLeft.No;
            btnDownload.Size = new Size(24, 24);
            btnDownload.TabIndex = 22;
            btnDownload.TextAlign = ContentAlignment.MiddleRight;
            btnDownload.UseVisualStyleBackColor = false;
            // 
            // statusPnl
            // 
            statusPnl.AutoSize = true;
            statusPnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            statusPnl.BackColor = Color.FromArgb(232, 240, 242);
            statusPnl.Controls.Add(stsLbl);
            statusPnl.Font = new Font("", 9.2F);
            statusPnl.ForeColor = Color.FromArgb(26, 46, 53);
            statusPnl.Location = new Point(251, 387);
            statusPnl.Margin = new Padding(3, 0, 3, 3);
            statusPnl.Name = "statusPnl";
            statusPnl.RightToLeft = RightToLeft.Yes;
            statusPnl.Size = new Size(34, 23);
            statusPnl.TabIndex = 241;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Enabled = false;
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.RightToLeft = RightToLeft.Yes;
            contextMenuStrip1.Size = new Size(61, 4);
            // 
            // exitPnl
            // 
            exitPnl.Controls.Add(btnExit);
            exitPnl.Dock = DockStyle.Left;
            exitPnl.Location = new Point(0, 0);
            exitPnl.Name = "exitPnl";
            exitPnl.Size = new Size(28, 27);
            exitPnl.TabIndex = 1;
            // 
            // BaseToolbar
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(mainFlowPanel);
            Controls.Add(exitPnl);
            Margin = new Padding(0);
            MinimumSize = new Size(310, 24);
            Name = "BaseToolbar";
            Size = new Size(316, 27);
            fromDatePicker.ResumeLayout(false);
            fromDatePicker.PerformLayout();
            searchPnl.ResumeLayout(false);
            searchPnl.PerformLayout();
            mainFlowPanel.ResumeLayout(false);
            mainFlowPanel.PerformLayout();
            toDatePicker.ResumeLayout(false);
            toDatePicker.PerformLayout();
            pnlCmbSelectType.ResumeLayout(false);
            pnlCmbSelectType.PerformLayout();
            pnlCmbSelectType2.ResumeLayout(false);
            pnlCmbSelectType2.PerformLayout();
            pnlCmbSelectType3.ResumeLayout(false);
            pnlCmbSelectType3.PerformLayout();
            pnlCmbDatePeriod.ResumeLayout(false);
            pnlCmbDatePeriod.PerformLayout();
            pnlCmbLevel.ResumeLayout(false);
            pnlCmbLevel.PerformLayout();
            statusPnl.ResumeLayout(false);
            statusPnl.PerformLayout();
            exitPnl.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private FlowLayoutPanel fromDatePicker;
        private Button fromDateBtn;
        private MaskedTextBox fromDateTxt;
        private Button fromDateClearBtn;
        private Button toDateBtn;
        private MaskedTextBox toDateTxt;
        private Button toDateClearBtn;
        private Button btnSearch;
        private FlowLayoutPanel searchPnl;
        private TextBox txtLiveSearch;
        private Button btnCancelSearch;
        private Button btnAdd;
        private Button btnDel;
        private Button btnView;
        private Button btnEdit;
        private Button btnRefresh;
        private Button btnSave;
        private Button btnQuickPrint;
        private Button btnPrintWithTemplate;
        private Button btnPaymentMaturityCalculate;
        private Button btnInvoiceSettlement;
        private Button btnProfileView;
        private Button btnToPDF;
        private Button btnToExcel;
        private Button btnToChart;
        private Label stsLbl;
        private Button btnExit;
        private Button btnHelp;
        private FlowLayoutPanel mainFlowPanel;
        private FlowLayoutPanel toDatePicker;
        private Button btnSelectPerson;
        private TextBox selectedPersonTxt;
        private Button btnSelectProduct;
        private TextBox selectedProductTxt;
        private FlowLayoutPanel pnlCmbSelectType;
        private Label selectTypeLbl;
        private CustomComboBox cmbSelectType;
        private FlowLayoutPanel pnlCmbSelectType2;
        private Label selectTypeLbl2;
        private CustomComboBox cmbSelectType2;
        private FlowLayoutPanel pnlCmbSelectType3;
        private Label selectTypeLbl3;
        private CustomComboBox cmbSelectType3;
        private FlowLayoutPanel pnlCmbDatePeriod;
        private Label datePeriodLbl;
        private CustomComboBox cmbDatePeriod;
        private FlowLayoutPanel pnlCmbLevel;
        private Label levelLbl;
        private CustomComboBox cmbLevel;
        private CheckBox chkShowItem;
        private CheckBox chkShowItem2;
        private CheckBox chkShowItem3;
        private Button btnCustom1;
        private Button btnCopy;
        private Button btnPaste;
        private Button btnToInvoice;
        private Button btnFromExcel;
        private Button btnFromExcelDetails;
        private Button btnCustom2;
        private Button btnCustom3;
        private Button btnCustom4;
        private Button btnPersonWorkSheet;
        private Button btnAccountTurnover;
        private Button btnDownload;
        private Panel statusPnl;
        private ContextMenuStrip contextMenuStrip1;
        private Panel exitPnl;
    }
}
