namespace Belvivex.App.Forms.chk.CheckRec
{
    partial class FrmCheckRec : Belvivex.App.Forms.Common.BaseForm
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckRec));
            this.BtnSubmit = new System.Windows.Forms.Button();
            this.TxtIssueDate = new System.Windows.Forms.MaskedTextBox();
            this.TxtPayDate = new System.Windows.Forms.MaskedTextBox();
            this.TxtPhoneNumber = new System.Windows.Forms.TextBox();
            this.TxtCheckSerie = new System.Windows.Forms.TextBox();
            this.TxtSayadiNumber = new System.Windows.Forms.TextBox();
            this.TxtCustomerName = new System.Windows.Forms.TextBox();
            this.TxtNationalCode = new System.Windows.Forms.TextBox();
            this.LblDescription = new System.Windows.Forms.Label();
            this.TxtCurrentAccountName = new System.Windows.Forms.TextBox();
            this.TxtCurrentAccountCode = new System.Windows.Forms.TextBox();
            this.BtnClose = new System.Windows.Forms.Button();
            this.BtnPrint = new System.Windows.Forms.Button();
            this.TxtAccountNumber = new System.Windows.Forms.TextBox();
            this.BtnIssueDate = new System.Windows.Forms.Button();
            this.BtnPayDate = new System.Windows.Forms.Button();
            this.RelatedInvoice = new System.Windows.Forms.Label();
            this.ToolBar = new Belvivex.App.Controls.BaseToolbar();
            this.TxtRelatedInvoiceNo = new System.Windows.Forms.TextBox();
            this.TxtReceiverBankName = new System.Windows.Forms.TextBox();
            this.TxtBranchName = new System.Windows.Forms.TextBox();
            this.BtnNewBank = new System.Windows.Forms.Button();
            this.TabMain = new Belvivex.App.Controls.CustomTabControl();
            this.TabPageCheck = new System.Windows.Forms.TabPage();
            this.IsGroupReceipt = new System.Windows.Forms.CheckBox();
            this.TxtCheckDescription = new System.Windows.Forms.TextBox();
            this.BtnPrintCheck = new System.Windows.Forms.Button();
            this.BtnCalcDelayDays = new System.Windows.Forms.Button();
            this.TxtCheckAmount = new System.Windows.Forms.TextBox();
            this.GrpCustomFields = new System.Windows.Forms.GroupBox();
            this.TxtRelatedInvoiceID = new System.Windows.Forms.TextBox();
            this.BtnClearRelatedInvoice = new System.Windows.Forms.Button();
            this.BtnSearchReceiverBank = new System.Windows.Forms.Button();
            this.LblSayadiNumber = new System.Windows.Forms.Label();
            this.BtnNewAccount = new System.Windows.Forms.Button();
            this.BtnCustomerHistory = new System.Windows.Forms.Button();
            this.BtnSearchRelatedInvoice = new System.Windows.Forms.Button();
            this.LblCheckSerie = new System.Windows.Forms.Label();
            this.BtnAutoSearch = new System.Windows.Forms.Button();
            this.BtnSearchRecGroup = new System.Windows.Forms.Button();
            this.BtnSearchCurrentAccount = new System.Windows.Forms.Button();
            this.TxtRecGroupName = new System.Windows.Forms.TextBox();
            this.TlpCustomFields = new System.Windows.Forms.TableLayoutPanel();
            this.PnlCustomField1 = new System.Windows.Forms.Panel();
            this.TxtCustomField1 = new System.Windows.Forms.TextBox();
            this.BtnCustomField1 = new System.Windows.Forms.Button();
            this.PnlCustomField2 = new System.Windows.Forms.Panel();
            this.TxtCustomField2 = new System.Windows.Forms.TextBox();
            this.BtnCustomField2 = new System.Windows.Forms.Button();
            this.BtnSearchCash = new System.Windows.Forms.Button();
            this.TxtCashName = new System.Windows.Forms.TextBox();
            this.TxtCheckRecNo = new System.Windows.Forms.TextBox();
            this.LblCheckRecNo = new System.Windows.Forms.Label();
            this.TabPageCustomFields = new System.Windows.Forms.TabPage();
            this.TxtCashCode = new System.Windows.Forms.TextBox();
            this.LblCheckAmount = new System.Windows.Forms.Label();
            this.TxtBalance = new System.Windows.Forms.TextBox();
            this.TxtRegisterUser = new System.Windows.Forms.TextBox();
            this.TxtDelayDays = new System.Windows.Forms.TextBox();
            this.LblPayDate = new System.Windows.Forms.Label();
            this.TxtRemainingAmount = new System.Windows.Forms.TextBox();
            this.LblIssueDate = new System.Windows.Forms.Label();
            this.TxtReceiverBankCode = new System.Windows.Forms.TextBox();
            this.LblReceiverBank = new System.Windows.Forms.Label();
            this.TxtRecGroupCode = new System.Windows.Forms.TextBox();
            this.LblCurrentAccount = new System.Windows.Forms.Label();
            this.LblRecGroup = new System.Windows.Forms.Label();
            this.LblDelayDays = new System.Windows.Forms.Label();
            this.PnlCustomField3 = new System.Windows.Forms.Panel();
            this.TxtCustomField3 = new System.Windows.Forms.TextBox();
            this.BtnCustomField3 = new System.Windows.Forms.Button();
            this.TabMain.SuspendLayout();
            this.TabPageCheck.SuspendLayout();
            this.GrpCustomFields.SuspendLayout();
            this.TlpCustomFields.SuspendLayout();
            this.PnlCustomField1.SuspendLayout();
            this.PnlCustomField2.SuspendLayout();
            this.TabPageCustomFields.SuspendLayout();
            this.PnlCustomField3.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnSubmit
            // 
            this.BtnSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSubmit.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.BtnSubmit.FlatAppearance.BorderSize = 0;
            this.BtnSubmit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnSubmit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnSubmit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnSubmit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnSubmit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnSubmit.Location = new System.Drawing.Point(466, 518);
            this.BtnSubmit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnSubmit.Name = ela.jfo.Bkf();
            this.BtnSubmit.Size = new System.Drawing.Size(96, 26);
            this.BtnSubmit.TabIndex = 3;
            this.BtnSubmit.Text = ela.jfo.BkG();
            this.BtnSubmit.UseVisualStyleBackColor = false;
            this.BtnSubmit.Click += new System.EventHandler(this.BtnSubmit_Click);
            // 
            // TxtIssueDate
            // 
            this.TxtIssueDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtIssueDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtIssueDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtIssueDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtIssueDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtIssueDate.Location = new System.Drawing.Point(565, 7);
            this.TxtIssueDate.Mask = ela.jfo.ll();
            this.TxtIssueDate.Name = ela.jfo.Bkg();
            this.TxtIssueDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtIssueDate.Size = new System.Drawing.Size(82, 22);
            this.TxtIssueDate.TabIndex = 1;
            this.TxtIssueDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TxtPayDate
            // 
            this.TxtPayDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtPayDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtPayDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtPayDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtPayDate.Location = new System.Drawing.Point(14, 7);
            this.TxtPayDate.Mask = ela.jfo.ll();
            this.TxtPayDate.Name = ela.jfo.BkH();
            this.TxtPayDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtPayDate.Size = new System.Drawing.Size(84, 22);
            this.TxtPayDate.TabIndex = 3;
            this.TxtPayDate.TabStop = false;
            this.TxtPayDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TxtPhoneNumber
            // 
            this.TxtPhoneNumber.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtPhoneNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtPhoneNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtPhoneNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtPhoneNumber.Location = new System.Drawing.Point(8, 170);
            this.TxtPhoneNumber.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtPhoneNumber.MaxLength = 255;
            this.TxtPhoneNumber.Name = ela.jfo.Bkh();
            this.TxtPhoneNumber.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtPhoneNumber.Size = new System.Drawing.Size(251, 22);
            this.TxtPhoneNumber.TabIndex = 13;
            this.TxtPhoneNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TxtCheckSerie
            // 
            this.TxtCheckSerie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCheckSerie.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCheckSerie.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCheckSerie.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCheckSerie.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCheckSerie.Location = new System.Drawing.Point(378, 140);
            this.TxtCheckSerie.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtCheckSerie.MaxLength = 255;
            this.TxtCheckSerie.Name = ela.jfo.aqe();
            this.TxtCheckSerie.Size = new System.Drawing.Size(263, 22);
            this.TxtCheckSerie.TabIndex = 9;
            // 
            // TxtSayadiNumber
            // 
            this.TxtSayadiNumber.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtSayadiNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtSayadiNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtSayadiNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtSayadiNumber.Location = new System.Drawing.Point(8, 140);
            this.TxtSayadiNumber.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtSayadiNumber.MaxLength = 255;
            this.TxtSayadiNumber.Name = ela.jfo.BKq();
            this.TxtSayadiNumber.Size = new System.Drawing.Size(251, 22);
            this.TxtSayadiNumber.TabIndex = 10;
            // 
            // TxtCustomerName
            // 
            this.TxtCustomerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCustomerName.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCustomerName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCustomerName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCustomerName.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCustomerName.Location = new System.Drawing.Point(9, 80);
            this.TxtCustomerName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtCustomerName.MaxLength = 255;
            this.TxtCustomerName.Name = ela.jfo.BkI();
            this.TxtCustomerName.Size = new System.Drawing.Size(632, 22);
            this.TxtCustomerName.TabIndex = 6;
            // 
            // TxtNationalCode
            // 
            this.TxtNationalCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtNationalCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtNationalCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtNationalCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtNationalCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtNationalCode.Location = new System.Drawing.Point(378, 170);
            this.TxtNationalCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtNationalCode.MaxLength = 255;
            this.TxtNationalCode.Name = ela.jfo.Bki();
            this.TxtNationalCode.Size = new System.Drawing.Size(263, 22);
            this.TxtNationalCode.TabIndex = 12;
            // 
            // LblDescription
            // 
            this.LblDescription.AutoSize = true;
            this.LblDescription.BackColor = System.Drawing.Color.Transparent;
            this.LblDescription.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblDescription.Location = new System.Drawing.Point(262, 170);
            this.LblDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LblDescription.Name = ela.jfo.BkJ();
            this.LblDescription.Size = new System.Drawing.Size(81, 22);
            this.LblDescription.TabIndex = 280;
            this.LblDescription.Text = ela.jfo.aWR();
            // 
            // TxtCurrentAccountName
            // 
            this.TxtCurrentAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCurrentAccountName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtCurrentAccountName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCurrentAccountName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCurrentAccountName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtCurrentAccountName.Location = new System.Drawing.Point(14, 66);
            this.TxtCurrentAccountName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtCurrentAccountName.MaxLength = 255;
            this.TxtCurrentAccountName.Name = ela.jfo.ajE();
            this.TxtCurrentAccountName.ReadOnly = true;
            this.TxtCurrentAccountName.Size = new System.Drawing.Size(555, 22);
            this.TxtCurrentAccountName.TabIndex = 276;
            this.TxtCurrentAccountName.TabStop = false;
            // 
            // TxtCurrentAccountCode
            // 
            this.TxtCurrentAccountCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCurrentAccountCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCurrentAccountCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCurrentAccountCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCurrentAccountCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCurrentAccountCode.Location = new System.Drawing.Point(575, 66);
            this.TxtCurrentAccountCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtCurrentAccountCode.MaxLength = 255;
            this.TxtCurrentAccountCode.Name = ela.jfo.ajd();
            this.TxtCurrentAccountCode.Size = new System.Drawing.Size(72, 22);
            this.TxtCurrentAccountCode.TabIndex = 3;
            this.TxtCurrentAccountCode.TabStop = false;
            this.TxtCurrentAccountCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtCurrentAccountCode.Leave += new System.EventHandler(this.txtPersonCode_Leave);
            // 
            // BtnClose
            // 
            this.BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnClose.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.BtnClose.FlatAppearance.BorderSize = 0;
            this.BtnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnClose.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnClose.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnClose.Location = new System.Drawing.Point(674, 518);
            this.BtnClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnClose.Name = ela.jfo.lz();
            this.BtnClose.Size = new System.Drawing.Size(96, 26);
            this.BtnClose.TabIndex = 5;
            this.BtnClose.Text = ela.jfo.aag();
            this.BtnClose.UseVisualStyleBackColor = false;
            this.BtnClose.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // BtnPrint
            // 
            this.BtnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPrint.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.BtnPrint.FlatAppearance.BorderSize = 0;
            this.BtnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnPrint.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnPrint.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnPrint.Location = new System.Drawing.Point(570, 518);
            this.BtnPrint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BtnPrint.Name = ela.jfo.lU();
            this.BtnPrint.Size = new System.Drawing.Size(96, 26);
            this.BtnPrint.TabIndex = 4;
            this.BtnPrint.Text = ela.jfo.aaP();
            this.BtnPrint.UseVisualStyleBackColor = false;
            this.BtnPrint.Click += new System.EventHandler(this.BtnQuickPrint_Click);
            // 
            // TxtAccountNumber
            // 
            this.TxtAccountNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtAccountNumber.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtAccountNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtAccountNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtAccountNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtAccountNumber.Location = new System.Drawing.Point(378, 50);
            this.TxtAccountNumber.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtAccountNumber.MaxLength = 255;
            this.TxtAccountNumber.Name = ela.jfo.Bkj();
            this.TxtAccountNumber.Size = new System.Drawing.Size(263, 22);
            this.TxtAccountNumber.TabIndex = 4;
            // 
            // BtnIssueDate
            // 
            this.BtnIssueDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnIssueDate.BackColor = System.Drawing.Color.Transparent;
            this.BtnIssueDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkK())));
            this.BtnIssueDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnIssueDate.FlatAppearance.BorderSize = 0;
            this.BtnIssueDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnIssueDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnIssueDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnIssueDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnIssueDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnIssueDate.Location = new System.Drawing.Point(653, 3);
            this.BtnIssueDate.Margin = new System.Windows.Forms.Padding(0);
            this.BtnIssueDate.Name = ela.jfo.Bkk();
            this.BtnIssueDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnIssueDate.Size = new System.Drawing.Size(89, 26);
            this.BtnIssueDate.TabIndex = 0;
            this.BtnIssueDate.Text = ela.jfo.aug();
            this.BtnIssueDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnIssueDate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnIssueDate.UseVisualStyleBackColor = false;
            this.BtnIssueDate.Click += new System.EventHandler(this.BtnIssueDate_Click);
            // 
            // BtnPayDate
            // 
            this.BtnPayDate.BackColor = System.Drawing.Color.Transparent;
            this.BtnPayDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkL())));
            this.BtnPayDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnPayDate.FlatAppearance.BorderSize = 0;
            this.BtnPayDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnPayDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnPayDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnPayDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnPayDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnPayDate.Location = new System.Drawing.Point(104, 6);
            this.BtnPayDate.Margin = new System.Windows.Forms.Padding(0);
            this.BtnPayDate.Name = ela.jfo.Bkl();
            this.BtnPayDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnPayDate.Size = new System.Drawing.Size(106, 26);
            this.BtnPayDate.TabIndex = 2;
            this.BtnPayDate.TabStop = false;
            this.BtnPayDate.Text = ela.jfo.BkM();
            this.BtnPayDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnPayDate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnPayDate.UseVisualStyleBackColor = false;
            this.BtnPayDate.Click += new System.EventHandler(this.BtnPayDate_Click);
            // 
            // RelatedInvoice
            // 
            this.RelatedInvoice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.RelatedInvoice.BackColor = System.Drawing.Color.Transparent;
            this.RelatedInvoice.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.RelatedInvoice.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.RelatedInvoice.Location = new System.Drawing.Point(281, 3);
            this.RelatedInvoice.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.RelatedInvoice.Name = ela.jfo.Bkm();
            this.RelatedInvoice.Size = new System.Drawing.Size(214, 23);
            this.RelatedInvoice.TabIndex = 292;
            this.RelatedInvoice.Text = ela.jfo.BkN();
            this.RelatedInvoice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ToolBar
            // 
            this.ToolBar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ToolBar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.ToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.ToolBar.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.ToolBar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.ToolBar.Location = new System.Drawing.Point(0, 0);
            this.ToolBar.Margin = new System.Windows.Forms.Padding(0);
            this.ToolBar.MinimumSize = new System.Drawing.Size(500, 24);
            this.ToolBar.Name = ela.jfo.YO();
            this.ToolBar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ToolBar.Size = new System.Drawing.Size(784, 26);
            this.ToolBar.TabIndex = 6;
            // 
            // TxtRelatedInvoiceNo
            // 
            this.TxtRelatedInvoiceNo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtRelatedInvoiceNo.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtRelatedInvoiceNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtRelatedInvoiceNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtRelatedInvoiceNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtRelatedInvoiceNo.Location = new System.Drawing.Point(9, 110);
            this.TxtRelatedInvoiceNo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtRelatedInvoiceNo.MaxLength = 255;
            this.TxtRelatedInvoiceNo.Name = ela.jfo.Bkn();
            this.TxtRelatedInvoiceNo.Size = new System.Drawing.Size(632, 22);
            this.TxtRelatedInvoiceNo.TabIndex = 8;
            // 
            // TxtReceiverBankName
            // 
            this.TxtReceiverBankName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtReceiverBankName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtReceiverBankName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtReceiverBankName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtReceiverBankName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtReceiverBankName.Location = new System.Drawing.Point(378, 20);
            this.TxtReceiverBankName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtReceiverBankName.MaxLength = 255;
            this.TxtReceiverBankName.Name = ela.jfo.BkO();
            this.TxtReceiverBankName.ReadOnly = true;
            this.TxtReceiverBankName.Size = new System.Drawing.Size(263, 22);
            this.TxtReceiverBankName.TabIndex = 296;
            this.TxtReceiverBankName.TabStop = false;
            // 
            // TxtBranchName
            // 
            this.TxtBranchName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtBranchName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtBranchName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtBranchName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtBranchName.Location = new System.Drawing.Point(8, 20);
            this.TxtBranchName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtBranchName.MaxLength = 255;
            this.TxtBranchName.Name = ela.jfo.Bko();
            this.TxtBranchName.ReadOnly = true;
            this.TxtBranchName.Size = new System.Drawing.Size(251, 22);
            this.TxtBranchName.TabIndex = 298;
            this.TxtBranchName.TabStop = false;
            // 
            // BtnNewBank
            // 
            this.BtnNewBank.BackColor = System.Drawing.Color.Transparent;
            this.BtnNewBank.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkP())));
            this.BtnNewBank.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnNewBank.FlatAppearance.BorderSize = 0;
            this.BtnNewBank.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnNewBank.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnNewBank.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnNewBank.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnNewBank.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnNewBank.Location = new System.Drawing.Point(262, 18);
            this.BtnNewBank.Margin = new System.Windows.Forms.Padding(0);
            this.BtnNewBank.Name = ela.jfo.Bkp();
            this.BtnNewBank.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnNewBank.Size = new System.Drawing.Size(97, 26);
            this.BtnNewBank.TabIndex = 1;
            this.BtnNewBank.TabStop = false;
            this.BtnNewBank.Text = ela.jfo.BkQ();
            this.BtnNewBank.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnNewBank.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnNewBank.UseVisualStyleBackColor = false;
            this.BtnNewBank.Click += new System.EventHandler(this.btnBranch_Click);
            // 
            // TabMain
            // 
            this.TabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TabMain.Controls.Add(this.TabPageCheck);
            this.TabMain.Controls.Add(this.TabPageCustomFields);
            this.TabMain.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.TabMain.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TabMain.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TabMain.ItemSize = new System.Drawing.Size(106, 32);
            this.TabMain.Location = new System.Drawing.Point(0, 33);
            this.TabMain.MaxTabWidth = 160;
            this.TabMain.Name = ela.jfo.vY();
            this.TabMain.Padding = new System.Drawing.Point(0, 0);
            this.TabMain.RightToLeftLayout = true;
            this.TabMain.SelectedIndex = 0;
            this.TabMain.Size = new System.Drawing.Size(784, 479);
            this.TabMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.TabMain.TabIndex = 1;
            // 
            // TabPageCheck
            // 
            this.TabPageCheck.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.TabPageCheck.Controls.Add(this.IsGroupReceipt);
            this.TabPageCheck.Controls.Add(this.TxtCheckDescription);
            this.TabPageCheck.Controls.Add(this.BtnPrintCheck);
            this.TabPageCheck.Controls.Add(this.BtnCalcDelayDays);
            this.TabPageCheck.Controls.Add(this.TxtCheckAmount);
            this.TabPageCheck.Controls.Add(this.GrpCustomFields);
            this.TabPageCheck.Controls.Add(this.TxtCurrentAccountName);
            this.TabPageCheck.Controls.Add(this.TxtCurrentAccountCode);
            this.TabPageCheck.Controls.Add(this.BtnSearchRecGroup);
            this.TabPageCheck.Controls.Add(this.BtnSearchCurrentAccount);
            this.TabPageCheck.Controls.Add(this.TxtRecGroupName);
            this.TabPageCheck.Controls.Add(this.TlpCustomFields);
            this.TabPageCheck.Controls.Add(this.BtnSearchCash);
            this.TabPageCheck.Controls.Add(this.TxtCashName);
            this.TabPageCheck.Controls.Add(this.TxtCheckRecNo);
            this.TabPageCheck.Controls.Add(this.LblCheckRecNo);
            this.TabPageCheck.Controls.Add(this.RelatedInvoice);
            this.TabPageCheck.Controls.Add(this.TxtIssueDate);
            this.TabPageCheck.Controls.Add(this.BtnIssueDate);
            this.TabPageCheck.Controls.Add(this.TxtPayDate);
            this.TabPageCheck.Controls.Add(this.BtnPayDate);
            this.TabPageCheck.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TabPageCheck.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TabPageCheck.Location = new System.Drawing.Point(0, 32);
            this.TabPageCheck.Name = ela.jfo.aIr();
            this.TabPageCheck.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageCheck.Size = new System.Drawing.Size(784, 447);
            this.TabPageCheck.TabIndex = 0;
            this.TabPageCheck.Text = ela.jfo.Bkq();
            // 
            // IsGroupReceipt
            // 
            this.IsGroupReceipt.AutoSize = true;
            this.IsGroupReceipt.BackColor = System.Drawing.Color.Transparent;
            this.IsGroupReceipt.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.IsGroupReceipt.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.IsGroupReceipt.Location = new System.Drawing.Point(18, 304);
            this.IsGroupReceipt.Name = ela.jfo.BkR();
            this.IsGroupReceipt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.IsGroupReceipt.Size = new System.Drawing.Size(179, 26);
            this.IsGroupReceipt.TabIndex = 304;
            this.IsGroupReceipt.Text = ela.jfo.Bkr();
            this.IsGroupReceipt.UseVisualStyleBackColor = false;
            // 
            // TxtCheckDescription
            // 
            this.TxtCheckDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCheckDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCheckDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCheckDescription.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCheckDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCheckDescription.Location = new System.Drawing.Point(14, 364);
            this.TxtCheckDescription.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.TxtCheckDescription.MaxLength = 255;
            this.TxtCheckDescription.Multiline = true;
            this.TxtCheckDescription.Name = ela.jfo.aar();
            this.TxtCheckDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TxtCheckDescription.Size = new System.Drawing.Size(633, 42);
            this.TxtCheckDescription.TabIndex = 11;
            // 
            // BtnPrintCheck
            // 
            this.BtnPrintCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPrintCheck.BackColor = System.Drawing.Color.Transparent;
            this.BtnPrintCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkS())));
            this.BtnPrintCheck.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnPrintCheck.FlatAppearance.BorderSize = 0;
            this.BtnPrintCheck.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnPrintCheck.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnPrintCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnPrintCheck.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnPrintCheck.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnPrintCheck.Location = new System.Drawing.Point(653, 364);
            this.BtnPrintCheck.Margin = new System.Windows.Forms.Padding(0);
            this.BtnPrintCheck.Name = ela.jfo.ajb();
            this.BtnPrintCheck.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnPrintCheck.Size = new System.Drawing.Size(115, 26);
            this.BtnPrintCheck.TabIndex = 10;
            this.BtnPrintCheck.TabStop = false;
            this.BtnPrintCheck.Text = ela.jfo.vk();
            this.BtnPrintCheck.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.BtnPrintCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnPrintCheck.UseVisualStyleBackColor = false;
            this.BtnPrintCheck.Click += new System.EventHandler(this.BtnPrintCheck_Click);
            // 
            // BtnCalcDelayDays
            // 
            this.BtnCalcDelayDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCalcDelayDays.BackColor = System.Drawing.Color.Transparent;
            this.BtnCalcDelayDays.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.Bks())));
            this.BtnCalcDelayDays.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnCalcDelayDays.FlatAppearance.BorderSize = 0;
            this.BtnCalcDelayDays.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnCalcDelayDays.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnCalcDelayDays.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnCalcDelayDays.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnCalcDelayDays.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnCalcDelayDays.Location = new System.Drawing.Point(653, 331);
            this.BtnCalcDelayDays.Margin = new System.Windows.Forms.Padding(0);
            this.BtnCalcDelayDays.Name = ela.jfo.BkT();
            this.BtnCalcDelayDays.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnCalcDelayDays.Size = new System.Drawing.Size(72, 26);
            this.BtnCalcDelayDays.TabIndex = 8;
            this.BtnCalcDelayDays.TabStop = false;
            this.BtnCalcDelayDays.Text = ela.jfo.aPw();
            this.BtnCalcDelayDays.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnCalcDelayDays.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnCalcDelayDays.UseVisualStyleBackColor = false;
            this.BtnCalcDelayDays.Click += new System.EventHandler(this.btnAmount_Click);
            // 
            // TxtCheckAmount
            // 
            this.TxtCheckAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCheckAmount.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCheckAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCheckAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCheckAmount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCheckAmount.Location = new System.Drawing.Point(14, 333);
            this.TxtCheckAmount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtCheckAmount.MaxLength = 255;
            this.TxtCheckAmount.Name = ela.jfo.aPv();
            this.TxtCheckAmount.Size = new System.Drawing.Size(633, 22);
            this.TxtCheckAmount.TabIndex = 9;
            // 
            // GrpCustomFields
            // 
            this.GrpCustomFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GrpCustomFields.BackColor = System.Drawing.Color.Transparent;
            this.GrpCustomFields.Controls.Add(this.TxtRelatedInvoiceID);
            this.GrpCustomFields.Controls.Add(this.BtnClearRelatedInvoice);
            this.GrpCustomFields.Controls.Add(this.TxtReceiverBankName);
            this.GrpCustomFields.Controls.Add(this.BtnSearchReceiverBank);
            this.GrpCustomFields.Controls.Add(this.TxtBranchName);
            this.GrpCustomFields.Controls.Add(this.BtnNewBank);
            this.GrpCustomFields.Controls.Add(this.LblSayadiNumber);
            this.GrpCustomFields.Controls.Add(this.TxtAccountNumber);
            this.GrpCustomFields.Controls.Add(this.BtnNewAccount);
            this.GrpCustomFields.Controls.Add(this.TxtCustomerName);
            this.GrpCustomFields.Controls.Add(this.BtnCustomerHistory);
            this.GrpCustomFields.Controls.Add(this.TxtRelatedInvoiceNo);
            this.GrpCustomFields.Controls.Add(this.BtnSearchRelatedInvoice);
            this.GrpCustomFields.Controls.Add(this.TxtPhoneNumber);
            this.GrpCustomFields.Controls.Add(this.TxtCheckSerie);
            this.GrpCustomFields.Controls.Add(this.TxtSayadiNumber);
            this.GrpCustomFields.Controls.Add(this.TxtNationalCode);
            this.GrpCustomFields.Controls.Add(this.LblDescription);
            this.GrpCustomFields.Controls.Add(this.LblCheckSerie);
            this.GrpCustomFields.Controls.Add(this.BtnAutoSearch);
            this.GrpCustomFields.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.GrpCustomFields.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.GrpCustomFields.Location = new System.Drawing.Point(6, 93);
            this.GrpCustomFields.Name = ela.jfo.Bkt();
            this.GrpCustomFields.Size = new System.Drawing.Size(770, 204);
            this.GrpCustomFields.TabIndex = 5;
            this.GrpCustomFields.TabStop = false;
            this.GrpCustomFields.Text = ela.jfo.BkU();
            // 
            // TxtRelatedInvoiceID
            // 
            this.TxtRelatedInvoiceID.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtRelatedInvoiceID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtRelatedInvoiceID.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtRelatedInvoiceID.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtRelatedInvoiceID.Location = new System.Drawing.Point(8, 50);
            this.TxtRelatedInvoiceID.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtRelatedInvoiceID.MaxLength = 255;
            this.TxtRelatedInvoiceID.Name = ela.jfo.Bku();
            this.TxtRelatedInvoiceID.ReadOnly = true;
            this.TxtRelatedInvoiceID.Size = new System.Drawing.Size(251, 22);
            this.TxtRelatedInvoiceID.TabIndex = 305;
            this.TxtRelatedInvoiceID.TabStop = false;
            // 
            // BtnClearRelatedInvoice
            // 
            this.BtnClearRelatedInvoice.BackColor = System.Drawing.Color.Transparent;
            this.BtnClearRelatedInvoice.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkV())));
            this.BtnClearRelatedInvoice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnClearRelatedInvoice.FlatAppearance.BorderSize = 0;
            this.BtnClearRelatedInvoice.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnClearRelatedInvoice.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnClearRelatedInvoice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnClearRelatedInvoice.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnClearRelatedInvoice.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnClearRelatedInvoice.Location = new System.Drawing.Point(262, 48);
            this.BtnClearRelatedInvoice.Margin = new System.Windows.Forms.Padding(0);
            this.BtnClearRelatedInvoice.Name = ela.jfo.Bkv();
            this.BtnClearRelatedInvoice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnClearRelatedInvoice.Size = new System.Drawing.Size(97, 26);
            this.BtnClearRelatedInvoice.TabIndex = 304;
            this.BtnClearRelatedInvoice.TabStop = false;
            this.BtnClearRelatedInvoice.Text = ela.jfo.BkW();
            this.BtnClearRelatedInvoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnClearRelatedInvoice.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnClearRelatedInvoice.UseVisualStyleBackColor = false;
            this.BtnClearRelatedInvoice.Click += new System.EventHandler(this.btnCity_Click);
            // 
            // BtnSearchReceiverBank
            // 
            this.BtnSearchReceiverBank.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSearchReceiverBank.BackColor = System.Drawing.Color.Transparent;
            this.BtnSearchReceiverBank.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.Bkw())));
            this.BtnSearchReceiverBank.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnSearchReceiverBank.FlatAppearance.BorderSize = 0;
            this.BtnSearchReceiverBank.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnSearchReceiverBank.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnSearchReceiverBank.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnSearchReceiverBank.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnSearchReceiverBank.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnSearchReceiverBank.Location = new System.Drawing.Point(647, 18);
            this.BtnSearchReceiverBank.Margin = new System.Windows.Forms.Padding(0);
            this.BtnSearchReceiverBank.Name = ela.jfo.BkX();
            this.BtnSearchReceiverBank.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnSearchReceiverBank.Size = new System.Drawing.Size(87, 26);
            this.BtnSearchReceiverBank.TabIndex = 0;
            this.BtnSearchReceiverBank.TabStop = false;
            this.BtnSearchReceiverBank.Text = ela.jfo.aWs();
            this.BtnSearchReceiverBank.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnSearchReceiverBank.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnSearchReceiverBank.UseVisualStyleBackColor = false;
            this.BtnSearchReceiverBank.Click += new System.EventHandler(this.BtnSearchReceiverBank_Click);
            // 
            // LblSayadiNumber
            // 
            this.LblSayadiNumber.AutoSize = true;
            this.LblSayadiNumber.BackColor = System.Drawing.Color.Transparent;
            this.LblSayadiNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblSayadiNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblSayadiNumber.Location = new System.Drawing.Point(262, 140);
            this.LblSayadiNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LblSayadiNumber.Name = ela.jfo.Bkx();
            this.LblSayadiNumber.Size = new System.Drawing.Size(64, 22);
            this.LblSayadiNumber.TabIndex = 302;
            this.LblSayadiNumber.Text = ela.jfo.BKQ();
            // 
            // BtnNewAccount
            // 
            this.BtnNewAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnNewAccount.BackColor = System.Drawing.Color.Transparent;
            this.BtnNewAccount.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkY())));
            this.BtnNewAccount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnNewAccount.FlatAppearance.BorderSize = 0;
            this.BtnNewAccount.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnNewAccount.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnNewAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnNewAccount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnNewAccount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnNewAccount.Location = new System.Drawing.Point(647, 48);
            this.BtnNewAccount.Margin = new System.Windows.Forms.Padding(0);
            this.BtnNewAccount.Name = ela.jfo.Bky();
            this.BtnNewAccount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnNewAccount.Size = new System.Drawing.Size(85, 26);
            this.BtnNewAccount.TabIndex = 3;
            this.BtnNewAccount.TabStop = false;
            this.BtnNewAccount.Text = ela.jfo.aWQ();
            this.BtnNewAccount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnNewAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnNewAccount.UseVisualStyleBackColor = false;
            this.BtnNewAccount.Click += new System.EventHandler(this.btnAccountNumber_Click);
            // 
            // BtnCustomerHistory
            // 
            this.BtnCustomerHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCustomerHistory.BackColor = System.Drawing.Color.Transparent;
            this.BtnCustomerHistory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BkZ())));
            this.BtnCustomerHistory.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnCustomerHistory.FlatAppearance.BorderSize = 0;
            this.BtnCustomerHistory.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnCustomerHistory.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnCustomerHistory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnCustomerHistory.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnCustomerHistory.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnCustomerHistory.Location = new System.Drawing.Point(647, 78);
            this.BtnCustomerHistory.Margin = new System.Windows.Forms.Padding(0);
            this.BtnCustomerHistory.Name = ela.jfo.Bkz();
            this.BtnCustomerHistory.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnCustomerHistory.Size = new System.Drawing.Size(96, 26);
            this.BtnCustomerHistory.TabIndex = 5;
            this.BtnCustomerHistory.TabStop = false;
            this.BtnCustomerHistory.Text = ela.jfo.auI();
            this.BtnCustomerHistory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnCustomerHistory.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnCustomerHistory.UseVisualStyleBackColor = false;
            this.BtnCustomerHistory.Click += new System.EventHandler(this.btnDrawer_Click);
            // 
            // BtnSearchRelatedInvoice
            // 
            this.BtnSearchRelatedInvoice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSearchRelatedInvoice.BackColor = System.Drawing.Color.Transparent;
            this.BtnSearchRelatedInvoice.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLA())));
            this.BtnSearchRelatedInvoice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnSearchRelatedInvoice.FlatAppearance.BorderSize = 0;
            this.BtnSearchRelatedInvoice.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnSearchRelatedInvoice.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnSearchRelatedInvoice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnSearchRelatedInvoice.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnSearchRelatedInvoice.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnSearchRelatedInvoice.Location = new System.Drawing.Point(647, 108);
            this.BtnSearchRelatedInvoice.Margin = new System.Windows.Forms.Padding(0);
            this.BtnSearchRelatedInvoice.Name = ela.jfo.BLa();
            this.BtnSearchRelatedInvoice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnSearchRelatedInvoice.Size = new System.Drawing.Size(92, 26);
            this.BtnSearchRelatedInvoice.TabIndex = 7;
            this.BtnSearchRelatedInvoice.TabStop = false;
            this.BtnSearchRelatedInvoice.Text = ela.jfo.Q();
            this.BtnSearchRelatedInvoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnSearchRelatedInvoice.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnSearchRelatedInvoice.UseVisualStyleBackColor = false;
            this.BtnSearchRelatedInvoice.Click += new System.EventHandler(this.btnEndorser_Click);
            // 
            // LblCheckSerie
            // 
            this.LblCheckSerie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCheckSerie.AutoSize = true;
            this.LblCheckSerie.BackColor = System.Drawing.Color.Transparent;
            this.LblCheckSerie.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblCheckSerie.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblCheckSerie.Location = new System.Drawing.Point(647, 140);
            this.LblCheckSerie.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LblCheckSerie.Name = ela.jfo.BLB();
            this.LblCheckSerie.Size = new System.Drawing.Size(58, 22);
            this.LblCheckSerie.TabIndex = 303;
            this.LblCheckSerie.Text = ela.jfo.awb();
            // 
            // BtnAutoSearch
            // 
            this.BtnAutoSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnAutoSearch.BackColor = System.Drawing.Color.Transparent;
            this.BtnAutoSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLb())));
            this.BtnAutoSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnAutoSearch.FlatAppearance.BorderSize = 0;
            this.BtnAutoSearch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnAutoSearch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnAutoSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnAutoSearch.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnAutoSearch.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnAutoSearch.Location = new System.Drawing.Point(647, 168);
            this.BtnAutoSearch.Margin = new System.Windows.Forms.Padding(0);
            this.BtnAutoSearch.Name = ela.jfo.BLC();
            this.BtnAutoSearch.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnAutoSearch.Size = new System.Drawing.Size(113, 26);
            this.BtnAutoSearch.TabIndex = 11;
            this.BtnAutoSearch.TabStop = false;
            this.BtnAutoSearch.Text = ela.jfo.auJ();
            this.BtnAutoSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnAutoSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnAutoSearch.UseVisualStyleBackColor = false;
            this.BtnAutoSearch.Click += new System.EventHandler(this.BtnAutoSearch_Click);
            // 
            // BtnSearchRecGroup
            // 
            this.BtnSearchRecGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSearchRecGroup.BackColor = System.Drawing.Color.Transparent;
            this.BtnSearchRecGroup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLc())));
            this.BtnSearchRecGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnSearchRecGroup.FlatAppearance.BorderSize = 0;
            this.BtnSearchRecGroup.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnSearchRecGroup.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnSearchRecGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnSearchRecGroup.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnSearchRecGroup.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnSearchRecGroup.Location = new System.Drawing.Point(653, 301);
            this.BtnSearchRecGroup.Margin = new System.Windows.Forms.Padding(0);
            this.BtnSearchRecGroup.Name = ela.jfo.BLD();
            this.BtnSearchRecGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnSearchRecGroup.Size = new System.Drawing.Size(97, 26);
            this.BtnSearchRecGroup.TabIndex = 6;
            this.BtnSearchRecGroup.Text = ela.jfo.T();
            this.BtnSearchRecGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnSearchRecGroup.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnSearchRecGroup.UseVisualStyleBackColor = false;
            this.BtnSearchRecGroup.Click += new System.EventHandler(this.btnCategory_Click);
            // 
            // BtnSearchCurrentAccount
            // 
            this.BtnSearchCurrentAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSearchCurrentAccount.BackColor = System.Drawing.Color.Transparent;
            this.BtnSearchCurrentAccount.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLd())));
            this.BtnSearchCurrentAccount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnSearchCurrentAccount.FlatAppearance.BorderSize = 0;
            this.BtnSearchCurrentAccount.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnSearchCurrentAccount.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnSearchCurrentAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnSearchCurrentAccount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnSearchCurrentAccount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnSearchCurrentAccount.Location = new System.Drawing.Point(653, 64);
            this.BtnSearchCurrentAccount.Margin = new System.Windows.Forms.Padding(0);
            this.BtnSearchCurrentAccount.Name = ela.jfo.BLE();
            this.BtnSearchCurrentAccount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnSearchCurrentAccount.Size = new System.Drawing.Size(113, 26);
            this.BtnSearchCurrentAccount.TabIndex = 2;
            this.BtnSearchCurrentAccount.TabStop = false;
            this.BtnSearchCurrentAccount.Text = ela.jfo.BLe();
            this.BtnSearchCurrentAccount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnSearchCurrentAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnSearchCurrentAccount.UseVisualStyleBackColor = false;
            this.BtnSearchCurrentAccount.Click += new System.EventHandler(this.btnPerson_Click);
            // 
            // TxtRecGroupName
            // 
            this.TxtRecGroupName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtRecGroupName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtRecGroupName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtRecGroupName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtRecGroupName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtRecGroupName.Location = new System.Drawing.Point(230, 304);
            this.TxtRecGroupName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtRecGroupName.MaxLength = 255;
            this.TxtRecGroupName.Name = ela.jfo.BLF();
            this.TxtRecGroupName.ReadOnly = true;
            this.TxtRecGroupName.Size = new System.Drawing.Size(417, 22);
            this.TxtRecGroupName.TabIndex = 7;
            // 
            // TlpCustomFields
            // 
            this.TlpCustomFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TlpCustomFields.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.TlpCustomFields.ColumnCount = 2;
            this.TlpCustomFields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TlpCustomFields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.000008F));
            this.TlpCustomFields.Controls.Add(this.PnlCustomField1, 0, 0);
            this.TlpCustomFields.Controls.Add(this.PnlCustomField2, 1, 0);
            this.TlpCustomFields.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TlpCustomFields.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TlpCustomFields.Location = new System.Drawing.Point(5, 410);
            this.TlpCustomFields.Name = ela.jfo.re();
            this.TlpCustomFields.RowCount = 1;
            this.TlpCustomFields.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TlpCustomFields.Size = new System.Drawing.Size(767, 34);
            this.TlpCustomFields.TabIndex = 12;
            this.TlpCustomFields.TabStop = true;
            // 
            // PnlCustomField1
            // 
            this.PnlCustomField1.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.PnlCustomField1.Controls.Add(this.TxtCustomField1);
            this.PnlCustomField1.Controls.Add(this.BtnCustomField1);
            this.PnlCustomField1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PnlCustomField1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.PnlCustomField1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.PnlCustomField1.Location = new System.Drawing.Point(387, 3);
            this.PnlCustomField1.Name = ela.jfo.aIt();
            this.PnlCustomField1.Size = new System.Drawing.Size(377, 28);
            this.PnlCustomField1.TabIndex = 0;
            // 
            // TxtCustomField1
            // 
            this.TxtCustomField1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCustomField1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCustomField1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCustomField1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCustomField1.Location = new System.Drawing.Point(3, 1);
            this.TxtCustomField1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtCustomField1.Name = ela.jfo.aIU();
            this.TxtCustomField1.Size = new System.Drawing.Size(252, 22);
            this.TxtCustomField1.TabIndex = 1;
            // 
            // BtnCustomField1
            // 
            this.BtnCustomField1.BackColor = System.Drawing.Color.Transparent;
            this.BtnCustomField1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.azZ())));
            this.BtnCustomField1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnCustomField1.FlatAppearance.BorderSize = 0;
            this.BtnCustomField1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnCustomField1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnCustomField1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnCustomField1.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnCustomField1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnCustomField1.Location = new System.Drawing.Point(264, 1);
            this.BtnCustomField1.Margin = new System.Windows.Forms.Padding(0);
            this.BtnCustomField1.Name = ela.jfo.aIu();
            this.BtnCustomField1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnCustomField1.Size = new System.Drawing.Size(110, 26);
            this.BtnCustomField1.TabIndex = 0;
            this.BtnCustomField1.TabStop = false;
            this.BtnCustomField1.Text = ela.jfo.aIV();
            this.BtnCustomField1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnCustomField1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnCustomField1.UseVisualStyleBackColor = false;
            this.BtnCustomField1.Click += new System.EventHandler(this.btnCostCenter_Click);
            // 
            // PnlCustomField2
            // 
            this.PnlCustomField2.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.PnlCustomField2.Controls.Add(this.TxtCustomField2);
            this.PnlCustomField2.Controls.Add(this.BtnCustomField2);
            this.PnlCustomField2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PnlCustomField2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.PnlCustomField2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.PnlCustomField2.Location = new System.Drawing.Point(3, 3);
            this.PnlCustomField2.Name = ela.jfo.aIv();
            this.PnlCustomField2.Size = new System.Drawing.Size(378, 28);
            this.PnlCustomField2.TabIndex = 1;
            // 
            // TxtCustomField2
            // 
            this.TxtCustomField2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCustomField2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCustomField2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCustomField2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCustomField2.Location = new System.Drawing.Point(7, 2);
            this.TxtCustomField2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtCustomField2.Name = ela.jfo.aIW();
            this.TxtCustomField2.Size = new System.Drawing.Size(250, 22);
            this.TxtCustomField2.TabIndex = 1;
            // 
            // BtnCustomField2
            // 
            this.BtnCustomField2.BackColor = System.Drawing.Color.Transparent;
            this.BtnCustomField2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.azy())));
            this.BtnCustomField2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnCustomField2.FlatAppearance.BorderSize = 0;
            this.BtnCustomField2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnCustomField2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnCustomField2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnCustomField2.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnCustomField2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnCustomField2.Location = new System.Drawing.Point(269, 1);
            this.BtnCustomField2.Margin = new System.Windows.Forms.Padding(0);
            this.BtnCustomField2.Name = ela.jfo.aIw();
            this.BtnCustomField2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnCustomField2.Size = new System.Drawing.Size(106, 26);
            this.BtnCustomField2.TabIndex = 0;
            this.BtnCustomField2.TabStop = false;
            this.BtnCustomField2.Text = ela.jfo.aIX();
            this.BtnCustomField2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnCustomField2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnCustomField2.UseVisualStyleBackColor = false;
            this.BtnCustomField2.Click += new System.EventHandler(this.btnProject_Click);
            // 
            // BtnSearchCash
            // 
            this.BtnSearchCash.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSearchCash.BackColor = System.Drawing.Color.Transparent;
            this.BtnSearchCash.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.BLf())));
            this.BtnSearchCash.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnSearchCash.FlatAppearance.BorderSize = 0;
            this.BtnSearchCash.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnSearchCash.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnSearchCash.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnSearchCash.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnSearchCash.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnSearchCash.Location = new System.Drawing.Point(653, 31);
            this.BtnSearchCash.Margin = new System.Windows.Forms.Padding(0);
            this.BtnSearchCash.Name = ela.jfo.BLG();
            this.BtnSearchCash.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnSearchCash.Size = new System.Drawing.Size(87, 26);
            this.BtnSearchCash.TabIndex = 4;
            this.BtnSearchCash.TabStop = false;
            this.BtnSearchCash.Text = ela.jfo.n();
            this.BtnSearchCash.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnSearchCash.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnSearchCash.UseVisualStyleBackColor = false;
            this.BtnSearchCash.Click += new System.EventHandler(this.BtnSearchCash_Click);
            // 
            // TxtCashName
            // 
            this.TxtCashName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCashName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtCashName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCashName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCashName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtCashName.Location = new System.Drawing.Point(387, 36);
            this.TxtCashName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtCashName.MaxLength = 255;
            this.TxtCashName.Name = ela.jfo.BLg();
            this.TxtCashName.ReadOnly = true;
            this.TxtCashName.Size = new System.Drawing.Size(260, 22);
            this.TxtCashName.TabIndex = 305;
            // 
            // TxtCheckRecNo
            // 
            this.TxtCheckRecNo.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCheckRecNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCheckRecNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCheckRecNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCheckRecNo.Location = new System.Drawing.Point(14, 36);
            this.TxtCheckRecNo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtCheckRecNo.Name = ela.jfo.aid();
            this.TxtCheckRecNo.Size = new System.Drawing.Size(84, 22);
            this.TxtCheckRecNo.TabIndex = 4;
            this.TxtCheckRecNo.TabStop = false;
            this.TxtCheckRecNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // LblCheckRecNo
            // 
            this.LblCheckRecNo.AutoSize = true;
            this.LblCheckRecNo.BackColor = System.Drawing.Color.Transparent;
            this.LblCheckRecNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblCheckRecNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblCheckRecNo.Location = new System.Drawing.Point(104, 36);
            this.LblCheckRecNo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LblCheckRecNo.Name = ela.jfo.rq();
            this.LblCheckRecNo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblCheckRecNo.Size = new System.Drawing.Size(63, 22);
            this.LblCheckRecNo.TabIndex = 4;
            this.LblCheckRecNo.Text = ela.jfo.BLH();
            // 
            // TabPageCustomFields
            // 
            this.TabPageCustomFields.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.TabPageCustomFields.Controls.Add(this.TxtCashCode);
            this.TabPageCustomFields.Controls.Add(this.LblCheckAmount);
            this.TabPageCustomFields.Controls.Add(this.TxtBalance);
            this.TabPageCustomFields.Controls.Add(this.TxtRegisterUser);
            this.TabPageCustomFields.Controls.Add(this.TxtDelayDays);
            this.TabPageCustomFields.Controls.Add(this.LblPayDate);
            this.TabPageCustomFields.Controls.Add(this.TxtRemainingAmount);
            this.TabPageCustomFields.Controls.Add(this.LblIssueDate);
            this.TabPageCustomFields.Controls.Add(this.TxtReceiverBankCode);
            this.TabPageCustomFields.Controls.Add(this.LblReceiverBank);
            this.TabPageCustomFields.Controls.Add(this.TxtRecGroupCode);
            this.TabPageCustomFields.Controls.Add(this.LblCurrentAccount);
            this.TabPageCustomFields.Controls.Add(this.LblRecGroup);
            this.TabPageCustomFields.Controls.Add(this.LblDelayDays);
            this.TabPageCustomFields.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TabPageCustomFields.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TabPageCustomFields.Location = new System.Drawing.Point(0, 32);
            this.TabPageCustomFields.Name = ela.jfo.aiE();
            this.TabPageCustomFields.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageCustomFields.Size = new System.Drawing.Size(784, 447);
            this.TabPageCustomFields.TabIndex = 1;
            this.TabPageCustomFields.Text = ela.jfo.aie();
            // 
            // TxtCashCode
            // 
            this.TxtCashCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtCashCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtCashCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCashCode.Enabled = false;
            this.TxtCashCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCashCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtCashCode.Location = new System.Drawing.Point(503, 147);
            this.TxtCashCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtCashCode.Name = ela.jfo.aiF();
            this.TxtCashCode.ReadOnly = true;
            this.TxtCashCode.Size = new System.Drawing.Size(80, 22);
            this.TxtCashCode.TabIndex = 309;
            this.TxtCashCode.TabStop = false;
            // 
            // LblCheckAmount
            // 
            this.LblCheckAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCheckAmount.AutoSize = true;
            this.LblCheckAmount.BackColor = System.Drawing.Color.Transparent;
            this.LblCheckAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblCheckAmount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblCheckAmount.Location = new System.Drawing.Point(591, 150);
            this.LblCheckAmount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LblCheckAmount.Name = ela.jfo.aif();
            this.LblCheckAmount.Size = new System.Drawing.Size(74, 22);
            this.LblCheckAmount.TabIndex = 310;
            this.LblCheckAmount.Text = ela.jfo.aiG();
            // 
            // TxtBalance
            // 
            this.TxtBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtBalance.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtBalance.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtBalance.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtBalance.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtBalance.Location = new System.Drawing.Point(292, 54);
            this.TxtBalance.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtBalance.Name = ela.jfo.ahR();
            this.TxtBalance.ReadOnly = true;
            this.TxtBalance.Size = new System.Drawing.Size(291, 22);
            this.TxtBalance.TabIndex = 304;
            // 
            // TxtRegisterUser
            // 
            this.TxtRegisterUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtRegisterUser.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtRegisterUser.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtRegisterUser.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtRegisterUser.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtRegisterUser.Location = new System.Drawing.Point(292, 24);
            this.TxtRegisterUser.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtRegisterUser.Name = ela.jfo.ahq();
            this.TxtRegisterUser.ReadOnly = true;
            this.TxtRegisterUser.Size = new System.Drawing.Size(291, 22);
            this.TxtRegisterUser.TabIndex = 303;
            // 
            // TxtDelayDays
            // 
            this.TxtDelayDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtDelayDays.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtDelayDays.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtDelayDays.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtDelayDays.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtDelayDays.Location = new System.Drawing.Point(292, 117);
            this.TxtDelayDays.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtDelayDays.Name = ela.jfo.ahk();
            this.TxtDelayDays.ReadOnly = true;
            this.TxtDelayDays.Size = new System.Drawing.Size(80, 22);
            this.TxtDelayDays.TabIndex = 308;
            // 
            // LblPayDate
            // 
            this.LblPayDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblPayDate.AutoSize = true;
            this.LblPayDate.BackColor = System.Drawing.Color.Transparent;
            this.LblPayDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblPayDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblPayDate.Location = new System.Drawing.Point(378, 120);
            this.LblPayDate.Name = ela.jfo.ahj();
            this.LblPayDate.Size = new System.Drawing.Size(86, 22);
            this.LblPayDate.TabIndex = 297;
            this.LblPayDate.Text = ela.jfo.ahK();
            // 
            // TxtRemainingAmount
            // 
            this.TxtRemainingAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtRemainingAmount.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtRemainingAmount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtRemainingAmount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtRemainingAmount.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtRemainingAmount.Location = new System.Drawing.Point(503, 117);
            this.TxtRemainingAmount.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtRemainingAmount.Name = ela.jfo.ahJ();
            this.TxtRemainingAmount.ReadOnly = true;
            this.TxtRemainingAmount.Size = new System.Drawing.Size(80, 22);
            this.TxtRemainingAmount.TabIndex = 307;
            // 
            // LblIssueDate
            // 
            this.LblIssueDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblIssueDate.AutoSize = true;
            this.LblIssueDate.BackColor = System.Drawing.Color.Transparent;
            this.LblIssueDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblIssueDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblIssueDate.Location = new System.Drawing.Point(591, 120);
            this.LblIssueDate.Name = ela.jfo.ahp();
            this.LblIssueDate.Size = new System.Drawing.Size(89, 22);
            this.LblIssueDate.TabIndex = 298;
            this.LblIssueDate.Text = ela.jfo.ahQ();
            // 
            // TxtReceiverBankCode
            // 
            this.TxtReceiverBankCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtReceiverBankCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtReceiverBankCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtReceiverBankCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtReceiverBankCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtReceiverBankCode.Location = new System.Drawing.Point(292, 85);
            this.TxtReceiverBankCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtReceiverBankCode.Name = ela.jfo.ahi();
            this.TxtReceiverBankCode.ReadOnly = true;
            this.TxtReceiverBankCode.Size = new System.Drawing.Size(80, 22);
            this.TxtReceiverBankCode.TabIndex = 306;
            // 
            // LblReceiverBank
            // 
            this.LblReceiverBank.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblReceiverBank.AutoSize = true;
            this.LblReceiverBank.BackColor = System.Drawing.Color.Transparent;
            this.LblReceiverBank.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblReceiverBank.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblReceiverBank.Location = new System.Drawing.Point(378, 88);
            this.LblReceiverBank.Name = ela.jfo.ahh();
            this.LblReceiverBank.Size = new System.Drawing.Size(58, 22);
            this.LblReceiverBank.TabIndex = 299;
            this.LblReceiverBank.Text = ela.jfo.ahI();
            // 
            // TxtRecGroupCode
            // 
            this.TxtRecGroupCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtRecGroupCode.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            this.TxtRecGroupCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtRecGroupCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtRecGroupCode.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            this.TxtRecGroupCode.Location = new System.Drawing.Point(503, 85);
            this.TxtRecGroupCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtRecGroupCode.Name = ela.jfo.ahH();
            this.TxtRecGroupCode.ReadOnly = true;
            this.TxtRecGroupCode.Size = new System.Drawing.Size(80, 22);
            this.TxtRecGroupCode.TabIndex = 305;
            // 
            // LblCurrentAccount
            // 
            this.LblCurrentAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCurrentAccount.AutoSize = true;
            this.LblCurrentAccount.BackColor = System.Drawing.Color.Transparent;
            this.LblCurrentAccount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblCurrentAccount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblCurrentAccount.Location = new System.Drawing.Point(591, 88);
            this.LblCurrentAccount.Name = ela.jfo.aho();
            this.LblCurrentAccount.Size = new System.Drawing.Size(61, 22);
            this.LblCurrentAccount.TabIndex = 300;
            this.LblCurrentAccount.Text = ela.jfo.ahP();
            // 
            // LblRecGroup
            // 
            this.LblRecGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblRecGroup.AutoSize = true;
            this.LblRecGroup.BackColor = System.Drawing.Color.Transparent;
            this.LblRecGroup.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblRecGroup.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblRecGroup.Location = new System.Drawing.Point(591, 57);
            this.LblRecGroup.Name = ela.jfo.ahn();
            this.LblRecGroup.Size = new System.Drawing.Size(94, 22);
            this.LblRecGroup.TabIndex = 301;
            this.LblRecGroup.Text = ela.jfo.ahO();
            // 
            // LblDelayDays
            // 
            this.LblDelayDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblDelayDays.AutoSize = true;
            this.LblDelayDays.BackColor = System.Drawing.Color.Transparent;
            this.LblDelayDays.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.LblDelayDays.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.LblDelayDays.Location = new System.Drawing.Point(591, 27);
            this.LblDelayDays.Name = ela.jfo.ahm();
            this.LblDelayDays.Size = new System.Drawing.Size(79, 22);
            this.LblDelayDays.TabIndex = 302;
            this.LblDelayDays.Text = ela.jfo.aig();
            // 
            // PnlCustomField3
            // 
            this.PnlCustomField3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PnlCustomField3.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            this.PnlCustomField3.Controls.Add(this.TxtCustomField3);
            this.PnlCustomField3.Controls.Add(this.BtnCustomField3);
            this.PnlCustomField3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.PnlCustomField3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.PnlCustomField3.Location = new System.Drawing.Point(8, 515);
            this.PnlCustomField3.Name = ela.jfo.aIx();
            this.PnlCustomField3.Size = new System.Drawing.Size(385, 34);
            this.PnlCustomField3.TabIndex = 2;
            // 
            // TxtCustomField3
            // 
            this.TxtCustomField3.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.TxtCustomField3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtCustomField3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.TxtCustomField3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.TxtCustomField3.Location = new System.Drawing.Point(8, 2);
            this.TxtCustomField3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TxtCustomField3.Name = ela.jfo.aIY();
            this.TxtCustomField3.Size = new System.Drawing.Size(248, 22);
            this.TxtCustomField3.TabIndex = 1;
            // 
            // BtnCustomField3
            // 
            this.BtnCustomField3.BackColor = System.Drawing.Color.Transparent;
            this.BtnCustomField3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ela.jfo.azY())));
            this.BtnCustomField3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BtnCustomField3.FlatAppearance.BorderSize = 0;
            this.BtnCustomField3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            this.BtnCustomField3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            this.BtnCustomField3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnCustomField3.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            this.BtnCustomField3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.BtnCustomField3.Location = new System.Drawing.Point(268, 3);
            this.BtnCustomField3.Margin = new System.Windows.Forms.Padding(0);
            this.BtnCustomField3.Name = ela.jfo.aIy();
            this.BtnCustomField3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BtnCustomField3.Size = new System.Drawing.Size(113, 26);
            this.BtnCustomField3.TabIndex = 0;
            this.BtnCustomField3.TabStop = false;
            this.BtnCustomField3.Text = ela.jfo.aIZ();
            this.BtnCustomField3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BtnCustomField3.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.BtnCustomField3.UseVisualStyleBackColor = false;
            this.BtnCustomField3.Click += new System.EventHandler(this.btnDocument_Click);
            // 
            // FrmCheckRec
            // 
            this.AcceptButton = this.BtnSubmit;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(784, 558);
            this.Controls.Add(this.TabMain);
            this.Controls.Add(this.ToolBar);
            this.Controls.Add(this.PnlCustomField3);
            this.Controls.Add(this.BtnSubmit);
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.BtnPrint);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumFormSize = new System.Drawing.Size(800, 597);
            this.MinimumSize = new System.Drawing.Size(800, 597);
            this.Name = ela.jfo.BLh();
            this.Text = ela.jfo.BLI();
            this.TabMain.ResumeLayout(false);
            this.TabPageCheck.ResumeLayout(false);
            this.TabPageCheck.PerformLayout();
            this.GrpCustomFields.ResumeLayout(false);
            this.GrpCustomFields.PerformLayout();
            this.TlpCustomFields.ResumeLayout(false);
            this.PnlCustomField1.ResumeLayout(false);
            this.PnlCustomField2.ResumeLayout(false);
            this.TabPageCustomFields.ResumeLayout(false);
            this.TabPageCustomFields.PerformLayout();
            this.PnlCustomField3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
