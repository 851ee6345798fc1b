using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.Prs;

public partial class FrmPerson : BaseForm
{
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmPerson));
        DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
        TbrLetters = new BaseToolbar();
        TabMain = new CustomTabControl();
        TabPersonInfo = new TabPage();
        btnAddExportAccount = new Button();
        btnAddImportAccount = new Button();
        pbLogo = new PictureBox();
        TxtEconomicCode = new TextBox();
        btnSearchEconomicCode = new Button();
        TxtTaxCode = new TextBox();
        btnSearchTaxCode = new Button();
        btnSearchNationalCode = new Button();
        txtCenterCode = new TextBox();
        btnCenterCode = new Button();
        btnSearchCenterCode = new Button();
        btnDetectGeneratorAgent = new Button();
        MskContractNum = new MaskedTextBox();
        txtDescription = new TextBox();
        txtNationalCode = new TextBox();
        txtCompanyNameEN = new TextBox();
        txtBranchName = new TextBox();
        txtRegistrationNo = new TextBox();
        btnPrintPersonInfo = new Button();
        btnShowEconomicCode = new Button();
        chkShowNationalCode = new CheckBox();
        lblTaxCode = new Label();
        TxtKeyCode = new TextBox();
        txtAccount = new TextBox();
        TxtEmail = new TextBox();
        btnEmail = new Button();
        txtRemarks = new TextBox();
        btnMobileNo = new Button();
        TxtMobileNo = new MaskedTextBox();
        lblContractNum = new Label();
        lblRemarks = new Label();
        txtInquiryResult = new TextBox();
        txtTaxStatus = new TextBox();
        TxtCompanyName = new TextBox();
        txtTitle = new TextBox();
        txtTime = new TextBox();
        txtBranchTitle = new TextBox();
        txtManager = new TextBox();
        btnInquiry = new Button();
        btnTaxStatus = new Button();
        btnShowInquiry = new Button();
        label12 = new Label();
        btnTaxCode = new Button();
        label13 = new Label();
        lblTime = new Label();
        lblBranchName = new Label();
        lblCompanyNameEN = new Label();
        TxtJuridicalCode = new TextBox();
        txtPersonCode = new TextBox();
        txtSource = new TextBox();
        btnJuridicalCode = new Button();
        lblRegistrationNo = new Label();
        lblPartner = new Label();
        lblAccount = new Label();
        btnEditExportAccount = new Button();
        lblManager = new Label();
        btnSearchJuridicalCode = new Button();
        label10 = new Label();
        label11 = new Label();
        TabPersonList = new TabPage();
        btnPrintPersonList = new Button();
        dgPersons = new DataGridView();
        TabTotals = new TabPage();
        dataGridViewTotals1 = new DataGridViewTotals();
        TabSearch = new TabPage();
        grbSearch = new GroupBox();
        btnSearch = new Button();
        lblSearchResult = new Label();
        TxtEconomicCodeSearch = new TextBox();
        TxtNationalCodeSearch = new TextBox();
        btnCompanyName = new Button();
        label15 = new Label();
        pnlNationalCode = new Panel();
        txtNationalCodeSearch = new TextBox();
        btnSearchNationalCodeSearch = new Button();
        pnlEconomicCode = new Panel();
        txtEconomicCodeSearch = new TextBox();
        btnSearchEconomicCodeSearch = new Button();
        grpTaxIdentityCode = new Panel();
        txtTaxIdentityCode = new TextBox();
        btnSearchTaxIdentityCode = new Button();
        txtAddressExport = new TextBox();
        lblAddressExport = new Label();
        txtAddress = new TextBox();
        txtNameExport = new TextBox();
        txtIdentificationCode = new TextBox();
        lblAccountHolderExport = new Label();
        txtAccountHolderExport = new TextBox();
        label7 = new Label();
        txtPostBox = new TextBox();
        label2 = new Label();
        txtEmailExport = new TextBox();
        label4 = new Label();
        label5 = new Label();
        label6 = new Label();
        TabAccountExportList = new TabPage();
        dgAccountExportList = new DataGridView();
        btnCancel = new Button();
        btnOK = new Button();
        toolTip1 = new ToolTip(components);
        panel6 = new Panel();
        TabMain.SuspendLayout();
        TabPersonInfo.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)pbLogo).BeginInit();
        TabPersonList.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgPersons).BeginInit();
        TabTotals.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dataGridViewTotals1).BeginInit();
        TabSearch.SuspendLayout();
        grbSearch.SuspendLayout();
        pnlNationalCode.SuspendLayout();
        pnlEconomicCode.SuspendLayout();
        grpTaxIdentityCode.SuspendLayout();
        TabAccountExportList.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgAccountExportList).BeginInit();
        panel6.SuspendLayout();
        SuspendLayout();
        // 
        // TbrLetters
        // 
        TbrLetters.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        TbrLetters.BackColor = Color.FromArgb(235, 242, 244);
        TbrLetters.Dock = DockStyle.Top;
        TbrLetters.Font = new Font(AppFonts.vazir, 9.2F);
        TbrLetters.ForeColor = Color.FromArgb(26, 46, 53);
        TbrLetters.Location = new Point(0, 0);
        TbrLetters.Margin = new Padding(0);
        TbrLetters.MinimumSize = new Size(500, 30);
        TbrLetters.Name = "TbrLetters";
        TbrLetters.RightToLeft = RightToLeft.Yes;
        TbrLetters.Size = new Size(1023, 31);
        TbrLetters.TabIndex = 0;
        // 
        // TabMain
        // 
        TabMain.Controls.Add(TabPersonInfo);
        TabMain.Controls.Add(TabPersonList);
        TabMain.Controls.Add(TabTotals);
        TabMain.Controls.Add(TabSearch);
        TabMain.Controls.Add(TabAccountExportList);
        TabMain.Dock = DockStyle.Fill;
        TabMain.DrawMode = TabDrawMode.OwnerDrawFixed;
        TabMain.Font = new Font(AppFonts.vazir, 9.2F);
        TabMain.ForeColor = Color.FromArgb(26, 46, 53);
        TabMain.ItemSize = new Size(143, 32);
        TabMain.Location = new Point(0, 31);
        TabMain.MaxTabWidth = 160;
        TabMain.Name = "TabMain";
        TabMain.Padding = new Point(0, 0);
        TabMain.RightToLeftLayout = true;
        TabMain.SelectedIndex = 0;
        TabMain.Size = new Size(1023, 506);
        TabMain.SizeMode = TabSizeMode.Fixed;
        TabMain.TabIndex = 0;
        // 
        // TabPersonInfo
        // 
        TabPersonInfo.BackColor = Color.FromArgb(235, 242, 244);
        TabPersonInfo.Controls.Add(btnAddExportAccount);
        TabPersonInfo.Controls.Add(btnAddImportAccount);
        TabPersonInfo.Controls.Add(pbLogo);
        TabPersonInfo.Controls.Add(TxtEconomicCode);
        TabPersonInfo.Controls.Add(btnSearchEconomicCode);
        TabPersonInfo.Controls.Add(TxtTaxCode);
        TabPersonInfo.Controls.Add(btnSearchTaxCode);
        TabPersonInfo.Controls.Add(btnSearchNationalCode);
        TabPersonInfo.Controls.Add(txtCenterCode);
        TabPersonInfo.Controls.Add(btnCenterCode);
        TabPersonInfo.Controls.Add(btnSearchCenterCode);
        TabPersonInfo.Controls.Add(btnDetectGeneratorAgent);
        TabPersonInfo.Controls.Add(MskContractNum);
        TabPersonInfo.Controls.Add(txtDescription);
        TabPersonInfo.Controls.Add(txtNationalCode);
        TabPersonInfo.Controls.Add(txtCompanyNameEN);
        TabPersonInfo.Controls.Add(txtBranchName);
        TabPersonInfo.Controls.Add(txtRegistrationNo);
        TabPersonInfo.Controls.Add(btnPrintPersonInfo);
        TabPersonInfo.Controls.Add(btnShowEconomicCode);
        TabPersonInfo.Controls.Add(chkShowNationalCode);
        TabPersonInfo.Controls.Add(lblTaxCode);
        TabPersonInfo.Controls.Add(TxtKeyCode);
        TabPersonInfo.Controls.Add(txtAccount);
        TabPersonInfo.Controls.Add(TxtEmail);
        TabPersonInfo.Controls.Add(btnEmail);
        TabPersonInfo.Controls.Add(txtRemarks);
        TabPersonInfo.Controls.Add(btnMobileNo);
        TabPersonInfo.Controls.Add(TxtMobileNo);
        TabPersonInfo.Controls.Add(lblContractNum);
        TabPersonInfo.Controls.Add(lblRemarks);
        TabPersonInfo.Controls.Add(txtInquiryResult);
        TabPersonInfo.Controls.Add(txtTaxStatus);
        TabPersonInfo.Controls.Add(TxtCompanyName);
        TabPersonInfo.Controls.Add(txtTitle);
        TabPersonInfo.Controls.Add(txtTime);
        TabPersonInfo.Controls.Add(txtBranchTitle);
        TabPersonInfo.Controls.Add(txtManager);
        TabPersonInfo.Controls.Add(btnInquiry);
        TabPersonInfo.Controls.Add(btnTaxStatus);
        TabPersonInfo.Controls.Add(btnShowInquiry);
        TabPersonInfo.Controls.Add(label12);
        TabPersonInfo.Controls.Add(btnTaxCode);
        TabPersonInfo.Controls.Add(label13);
        TabPersonInfo.Controls.Add(lblTime);
        TabPersonInfo.Controls.Add(lblBranchName);
        TabPersonInfo.Controls.Add(lblCompanyNameEN);
        TabPersonInfo.Controls.Add(TxtJuridicalCode);
        TabPersonInfo.Controls.Add(txtPersonCode);
        TabPersonInfo.Controls.Add(txtSource);
        TabPersonInfo.Controls.Add(btnJuridicalCode);
        TabPersonInfo.Controls.Add(lblRegistrationNo);
        TabPersonInfo.Controls.Add(lblPartner);
        TabPersonInfo.Controls.Add(lblAccount);
        TabPersonInfo.Controls.Add(btnEditExportAccount);
        TabPersonInfo.Controls.Add(lblManager);
        TabPersonInfo.Controls.Add(btnSearchJuridicalCode);
        TabPersonInfo.Controls.Add(label10);
        TabPersonInfo.Controls.Add(label11);
        TabPersonInfo.Font = new Font(AppFonts.vazir, 9.2F);
        TabPersonInfo.ForeColor = Color.FromArgb(26, 46, 53);
        TabPersonInfo.Location = new System.Drawing.Point(0, 32);
        TabPersonInfo.Name = "TabPersonInfo";
        TabPersonInfo.Padding = new Padding(3);
        TabPersonInfo.Size = new Size(1023, 474);
        TabPersonInfo.TabIndex = 0;
        TabPersonInfo.Text = "جزئیات";
        // 
        // btnAddExportAccount
        // 
        btnAddExportAccount.BackColor = Color.FromArgb(168, 203, 216);
        btnAddExportAccount.FlatAppearance.BorderSize = 0;
        btnAddExportAccount.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnAddExportAccount.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnAddExportAccount.FlatStyle = FlatStyle.Flat;
        btnAddExportAccount.Font = new Font(AppFonts.vazir, 9.2F);
        btnAddExportAccount.ForeColor = Color.FromArgb(26, 46, 53);
        btnAddExportAccount.Location = new System.Drawing.Point(10, 268);
        btnAddExportAccount.Name = "btnAddExportAccount";
        btnAddExportAccount.Size = new Size(54, 27);
        btnAddExportAccount.TabIndex = 296;
        btnAddExportAccount.Text = "ادرس";
        btnAddExportAccount.UseVisualStyleBackColor = false;
        btnAddExportAccount.Click += btnAddExportAccount_Click;
        // 
        // btnAddImportAccount
        // 
        btnAddImportAccount.BackColor = Color.FromArgb(168, 203, 216);
        btnAddImportAccount.FlatAppearance.BorderSize = 0;
        btnAddImportAccount.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnAddImportAccount.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnAddImportAccount.FlatStyle = FlatStyle.Flat;
        btnAddImportAccount.Font = new Font(AppFonts.vazir, 9.2F);
        btnAddImportAccount.ForeColor = Color.FromArgb(26, 46, 53);
        btnAddImportAccount.Location = new System.Drawing.Point(79, 268);
        btnAddImportAccount.Name = "btnAddImportAccount";
        btnAddImportAccount.Size = new Size(101, 27);
        btnAddImportAccount.TabIndex = 295;
        btnAddImportAccount.Text = "حساب واردات";
        btnAddImportAccount.UseVisualStyleBackColor = false;
        btnAddImportAccount.Click += btnAddImportAccount_Click;
        // 
        // pbLogo
        // 
        pbLogo.BackColor = Color.FromArgb(235, 242, 244);
        pbLogo.BorderStyle = BorderStyle.Fixed3D;
        pbLogo.Font = new Font(AppFonts.vazir, 9.2F);
        pbLogo.ForeColor = Color.FromArgb(26, 46, 53);
        pbLogo.Location = new System.Drawing.Point(10, 35);
        pbLogo.Name = "pbLogo";
        pbLogo.Size = new Size(170, 224);
        pbLogo.TabIndex = 297;
        pbLogo.TabStop = false;
        pbLogo.DoubleClick += pbLogo_DoubleClick;
        // 
        // TxtEconomicCode
        // 
        TxtEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtEconomicCode.BackColor = Color.FromArgb(240, 245, 247);
        TxtEconomicCode.BorderStyle = BorderStyle.None;
        TxtEconomicCode.Font = new Font(AppFonts.vazir, 9.2F);
        TxtEconomicCode.ForeColor = Color.FromArgb(74, 93, 102);
        TxtEconomicCode.Location = new System.Drawing.Point(761, 19);
        TxtEconomicCode.Margin = new Padding(3, 0, 3, 0);
        TxtEconomicCode.Name = "TxtEconomicCode";
        TxtEconomicCode.ReadOnly = true;
        TxtEconomicCode.Size = new Size(158, 22);
        TxtEconomicCode.TabIndex = 294;
        // 
        // btnSearchEconomicCode
        // 
        btnSearchEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchEconomicCode.BackColor = Color.Transparent;
        btnSearchEconomicCode.BackgroundImage = (Image)resources.GetObject("btnSearchEconomicCode.BackgroundImage");
        btnSearchEconomicCode.BackgroundImageLayout = ImageLayout.None;
        btnSearchEconomicCode.FlatAppearance.BorderSize = 0;
        btnSearchEconomicCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchEconomicCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchEconomicCode.FlatStyle = FlatStyle.Flat;
        btnSearchEconomicCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchEconomicCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchEconomicCode.Location = new System.Drawing.Point(921, 16);
        btnSearchEconomicCode.Name = "btnSearchEconomicCode";
        btnSearchEconomicCode.RightToLeft = RightToLeft.No;
        btnSearchEconomicCode.Size = new Size(80, 27);
        btnSearchEconomicCode.TabIndex = 0;
        btnSearchEconomicCode.Text = "کد ملی";
        btnSearchEconomicCode.TextAlign = ContentAlignment.MiddleRight;
        btnSearchEconomicCode.UseVisualStyleBackColor = false;
        btnSearchEconomicCode.Click += btnSearchEconomicCode_Click;
        // 
        // TxtTaxCode
        // 
        TxtTaxCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtTaxCode.BackColor = Color.FromArgb(240, 245, 247);
        TxtTaxCode.BorderStyle = BorderStyle.None;
        TxtTaxCode.Font = new Font(AppFonts.vazir, 9.2F);
        TxtTaxCode.ForeColor = Color.FromArgb(74, 93, 102);
        TxtTaxCode.Location = new Point(463, 19);
        TxtTaxCode.Margin = new Padding(3, 0, 3, 0);
        TxtTaxCode.Name = "TxtTaxCode";
        TxtTaxCode.ReadOnly = true;
        TxtTaxCode.Size = new Size(163, 22);
        TxtTaxCode.TabIndex = 292;
        // 
        // btnSearchTaxCode
        // 
        btnSearchTaxCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchTaxCode.BackColor = Color.Transparent;
        btnSearchTaxCode.BackgroundImage = (Image)resources.GetObject("btnSearchTaxCode.BackgroundImage");
        btnSearchTaxCode.BackgroundImageLayout = ImageLayout.None;
        btnSearchTaxCode.FlatAppearance.BorderSize = 0;
        btnSearchTaxCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchTaxCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchTaxCode.FlatStyle = FlatStyle.Flat;
        btnSearchTaxCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchTaxCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchTaxCode.Location = new System.Drawing.Point(631, 16);
        btnSearchTaxCode.Name = "btnSearchTaxCode";
        btnSearchTaxCode.RightToLeft = RightToLeft.No;
        btnSearchTaxCode.Size = new Size(95, 27);
        btnSearchTaxCode.TabIndex = 1;
        btnSearchTaxCode.Text = "کد اقتصادی";
        btnSearchTaxCode.TextAlign = ContentAlignment.MiddleRight;
        btnSearchTaxCode.UseVisualStyleBackColor = false;
        btnSearchTaxCode.Click += btnSearchTaxCode_Click;
        // 
        // btnSearchNationalCode
        // 
        btnSearchNationalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchNationalCode.BackColor = Color.Transparent;
        btnSearchNationalCode.FlatAppearance.BorderSize = 0;
        btnSearchNationalCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchNationalCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchNationalCode.FlatStyle = FlatStyle.Flat;
        btnSearchNationalCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchNationalCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchNationalCode.Image = (Image)resources.GetObject("btnSearchNationalCode.Image");
        btnSearchNationalCode.Location = new System.Drawing.Point(354, 215);
        btnSearchNationalCode.Name = "btnSearchNationalCode";
        btnSearchNationalCode.Size = new Size(24, 27);
        btnSearchNationalCode.TabIndex = 287;
        btnSearchNationalCode.TabStop = false;
        toolTip1.SetToolTip(btnSearchNationalCode, "بررسی کد در پایگاه مالیاتی");
        btnSearchNationalCode.UseVisualStyleBackColor = false;
        btnSearchNationalCode.Click += btnSearchNationalCode_Click;
        // 
        // txtCenterCode
        // 
        txtCenterCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtCenterCode.BackColor = Color.FromArgb(240, 245, 247);
        txtCenterCode.BorderStyle = BorderStyle.None;
        txtCenterCode.Font = new Font(AppFonts.vazir, 9.2F);
        txtCenterCode.ForeColor = Color.FromArgb(74, 93, 102);
        txtCenterCode.Location = new System.Drawing.Point(234, 19);
        txtCenterCode.Margin = new Padding(3, 0, 3, 0);
        txtCenterCode.Name = "txtCenterCode";
        txtCenterCode.ReadOnly = true;
        txtCenterCode.Size = new Size(138, 22);
        txtCenterCode.TabIndex = 286;
        // 
        // btnCenterCode
        // 
        btnCenterCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnCenterCode.BackColor = Color.Transparent;
        btnCenterCode.FlatAppearance.BorderSize = 0;
        btnCenterCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCenterCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCenterCode.FlatStyle = FlatStyle.Flat;
        btnCenterCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnCenterCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnCenterCode.Image = (Image)resources.GetObject("btnCenterCode.Image");
        btnCenterCode.Location = new System.Drawing.Point(214, 17);
        btnCenterCode.Name = "btnCenterCode";
        btnCenterCode.Size = new Size(24, 27);
        btnCenterCode.TabIndex = 5;
        btnCenterCode.TabStop = false;
        btnCenterCode.UseVisualStyleBackColor = false;
        // 
        // btnSearchCenterCode
        // 
        btnSearchCenterCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchCenterCode.BackColor = Color.Transparent;
        btnSearchCenterCode.BackgroundImage = (Image)resources.GetObject("btnSearchCenterCode.BackgroundImage");
        btnSearchCenterCode.BackgroundImageLayout = ImageLayout.None;
        btnSearchCenterCode.FlatAppearance.BorderSize = 0;
        btnSearchCenterCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchCenterCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchCenterCode.FlatStyle = FlatStyle.Flat;
        btnSearchCenterCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchCenterCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchCenterCode.Location = new System.Drawing.Point(373, 16);
        btnSearchCenterCode.Name = "btnSearchCenterCode";
        btnSearchCenterCode.RightToLeft = RightToLeft.No;
        btnSearchCenterCode.Size = new Size(73, 27);
        btnSearchCenterCode.TabIndex = 2;
        btnSearchCenterCode.TabStop = false;
        btnSearchCenterCode.Text = "کد مرکز";
        btnSearchCenterCode.TextAlign = ContentAlignment.MiddleRight;
        btnSearchCenterCode.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSearchCenterCode.UseVisualStyleBackColor = false;
        btnSearchCenterCode.Click += btnSearchCenterCode_Click;
        // 
        // btnDetectGeneratorAgent
        // 
        btnDetectGeneratorAgent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnDetectGeneratorAgent.BackColor = Color.Transparent;
        btnDetectGeneratorAgent.BackgroundImage = (Image)resources.GetObject("btnDetectGeneratorAgent.BackgroundImage");
        btnDetectGeneratorAgent.BackgroundImageLayout = ImageLayout.None;
        btnDetectGeneratorAgent.FlatAppearance.BorderSize = 0;
        btnDetectGeneratorAgent.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnDetectGeneratorAgent.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnDetectGeneratorAgent.FlatStyle = FlatStyle.Flat;
        btnDetectGeneratorAgent.Font = new Font(AppFonts.vazir, 9.2F);
        btnDetectGeneratorAgent.ForeColor = Color.FromArgb(26, 46, 53);
        btnDetectGeneratorAgent.Location = new System.Drawing.Point(631, 82);
        btnDetectGeneratorAgent.Margin = new Padding(0);
        btnDetectGeneratorAgent.Name = "btnDetectGeneratorAgent";
        btnDetectGeneratorAgent.RightToLeft = RightToLeft.No;
        btnDetectGeneratorAgent.Size = new Size(89, 27);
        btnDetectGeneratorAgent.TabIndex = 6;
        btnDetectGeneratorAgent.Text = "تشخیص نمایندگی";
        btnDetectGeneratorAgent.TextAlign = ContentAlignment.MiddleRight;
        btnDetectGeneratorAgent.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnDetectGeneratorAgent.UseVisualStyleBackColor = false;
        btnDetectGeneratorAgent.Click += btnDetectGeneratorAgent_Click;
        // 
        // MskContractNum
        // 
        MskContractNum.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        MskContractNum.BackColor = Color.FromArgb(255, 255, 255);
        MskContractNum.BorderStyle = BorderStyle.None;
        MskContractNum.Font = new Font(AppFonts.vazir, 9.2F);
        MskContractNum.ForeColor = Color.FromArgb(26, 46, 53);
        MskContractNum.Location = new System.Drawing.Point(538, 85);
        MskContractNum.Mask = "LL-00000000/LL-00000000";
        MskContractNum.Name = "MskContractNum";
        MskContractNum.RightToLeft = RightToLeft.No;
        MskContractNum.Size = new Size(88, 22);
        MskContractNum.TabIndex = 11;
        MskContractNum.TabStop = false;
        MskContractNum.TextAlign = HorizontalAlignment.Center;
        MskContractNum.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
        // 
        // txtDescription
        // 
        txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtDescription.BackColor = Color.FromArgb(255, 255, 255);
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font(AppFonts.vazir, 9.2F);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new System.Drawing.Point(464, 151);
        txtDescription.Margin = new Padding(3, 0, 3, 0);
        txtDescription.Name = "txtDescription";
        txtDescription.RightToLeft = RightToLeft.No;
        txtDescription.Size = new Size(162, 22);
        txtDescription.TabIndex = 12;
        txtDescription.TextAlign = HorizontalAlignment.Center;
        // 
        // txtNationalCode
        // 
        txtNationalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtNationalCode.BackColor = Color.FromArgb(255, 255, 255);
        txtNationalCode.BorderStyle = BorderStyle.None;
        txtNationalCode.Font = new Font(AppFonts.vazir, 9.2F);
        txtNationalCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtNationalCode.Location = new System.Drawing.Point(781, 250);
        txtNationalCode.Margin = new Padding(3, 0, 3, 0);
        txtNationalCode.MaxLength = 11;
        txtNationalCode.Name = "txtNationalCode";
        txtNationalCode.RightToLeft = RightToLeft.No;
        txtNationalCode.Size = new Size(138, 22);
        txtNationalCode.TabIndex = 20;
        txtNationalCode.TextAlign = HorizontalAlignment.Center;
        // 
        // txtCompanyNameEN
        // 
        txtCompanyNameEN.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtCompanyNameEN.BackColor = Color.FromArgb(240, 245, 247);
        txtCompanyNameEN.BorderStyle = BorderStyle.None;
        txtCompanyNameEN.Font = new Font(AppFonts.vazir, 9.2F);
        txtCompanyNameEN.ForeColor = Color.FromArgb(74, 93, 102);
        txtCompanyNameEN.Location = new System.Drawing.Point(230, 184);
        txtCompanyNameEN.Margin = new Padding(3, 0, 3, 0);
        txtCompanyNameEN.Name = "txtCompanyNameEN";
        txtCompanyNameEN.ReadOnly = true;
        txtCompanyNameEN.Size = new Size(347, 22);
        txtCompanyNameEN.TabIndex = 281;
        // 
        // txtBranchName
        // 
        txtBranchName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtBranchName.BackColor = Color.FromArgb(240, 245, 247);
        txtBranchName.BorderStyle = BorderStyle.None;
        txtBranchName.Font = new Font(AppFonts.vazir, 9.2F);
        txtBranchName.ForeColor = Color.FromArgb(74, 93, 102);
        txtBranchName.Location = new System.Drawing.Point(211, 250);
        txtBranchName.Margin = new Padding(3, 0, 3, 0);
        txtBranchName.Name = "txtBranchName";
        txtBranchName.ReadOnly = true;
        txtBranchName.Size = new Size(110, 22);
        txtBranchName.TabIndex = 277;
        txtBranchName.TabStop = false;
        // 
        // txtRegistrationNo
        // 
        txtRegistrationNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtRegistrationNo.BackColor = Color.FromArgb(255, 255, 255);
        txtRegistrationNo.BorderStyle = BorderStyle.None;
        txtRegistrationNo.Font = new Font(AppFonts.vazir, 9.2F);
        txtRegistrationNo.ForeColor = Color.FromArgb(26, 46, 53);
        txtRegistrationNo.Location = new Point(781, 184);
        txtRegistrationNo.Margin = new Padding(3, 0, 3, 0);
        txtRegistrationNo.Name = "txtRegistrationNo";
        txtRegistrationNo.RightToLeft = RightToLeft.No;
        txtRegistrationNo.Size = new Size(138, 22);
        txtRegistrationNo.TabIndex = 14;
        txtRegistrationNo.TextAlign = HorizontalAlignment.Right;
        // 
        // btnPrintPersonInfo
        // 
        btnPrintPersonInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnPrintPersonInfo.BackColor = Color.Transparent;
        btnPrintPersonInfo.BackgroundImage = (Image)resources.GetObject("btnPrintPersonInfo.BackgroundImage");
        btnPrintPersonInfo.BackgroundImageLayout = ImageLayout.None;
        btnPrintPersonInfo.FlatAppearance.BorderSize = 0;
        btnPrintPersonInfo.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnPrintPersonInfo.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnPrintPersonInfo.FlatStyle = FlatStyle.Flat;
        btnPrintPersonInfo.Font = new Font(AppFonts.vazir, 9.2F);
        btnPrintPersonInfo.ForeColor = Color.FromArgb(26, 46, 53);
        btnPrintPersonInfo.Location = new System.Drawing.Point(582, 181);
        btnPrintPersonInfo.Name = "btnPrintPersonInfo";
        btnPrintPersonInfo.RightToLeft = RightToLeft.No;
        btnPrintPersonInfo.Size = new Size(142, 27);
        btnPrintPersonInfo.TabIndex = 15;
        btnPrintPersonInfo.TabStop = false;
        btnPrintPersonInfo.Text = "چاپ مشخصات مودی";
        btnPrintPersonInfo.TextAlign = ContentAlignment.MiddleRight;
        btnPrintPersonInfo.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnPrintPersonInfo.UseVisualStyleBackColor = false;
        btnPrintPersonInfo.Click += btnPrintPersonInfo_Click;
        // 
        // btnShowEconomicCode
        // 
        btnShowEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnShowEconomicCode.BackColor = Color.Transparent;
        btnShowEconomicCode.FlatAppearance.BorderSize = 0;
        btnShowEconomicCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnShowEconomicCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnShowEconomicCode.FlatStyle = FlatStyle.Flat;
        btnShowEconomicCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnShowEconomicCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnShowEconomicCode.Image = (Image)resources.GetObject("btnShowEconomicCode.Image");
        btnShowEconomicCode.Location = new System.Drawing.Point(211, 182);
        btnShowEconomicCode.Name = "btnShowEconomicCode";
        btnShowEconomicCode.Size = new Size(24, 27);
        btnShowEconomicCode.TabIndex = 25;
        btnShowEconomicCode.TabStop = false;
        btnShowEconomicCode.UseVisualStyleBackColor = false;
        btnShowEconomicCode.Click += btnShowEconomicCode_Click;
        // 
        // chkShowNationalCode
        // 
        chkShowNationalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chkShowNationalCode.AutoSize = true;
        chkShowNationalCode.BackColor = Color.Transparent;
        chkShowNationalCode.Checked = true;
        chkShowNationalCode.CheckState = CheckState.Checked;
        chkShowNationalCode.Font = new Font(AppFonts.vazir, 9.2F);
        chkShowNationalCode.ForeColor = Color.FromArgb(26, 46, 53);
        chkShowNationalCode.Location = new System.Drawing.Point(568, 248);
        chkShowNationalCode.Name = "chkShowNationalCode";
        chkShowNationalCode.RightToLeft = RightToLeft.No;
        chkShowNationalCode.Size = new Size(59, 26);
        chkShowNationalCode.TabIndex = 270;
        chkShowNationalCode.Text = "مستور";
        chkShowNationalCode.UseVisualStyleBackColor = false;
        // 
        // lblTaxCode
        // 
        lblTaxCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblTaxCode.AutoSize = true;
        lblTaxCode.BackColor = Color.Transparent;
        lblTaxCode.Font = new Font(AppFonts.vazir, 9.2F);
        lblTaxCode.ForeColor = Color.FromArgb(26, 46, 53);
        lblTaxCode.Location = new System.Drawing.Point(325, 250);
        lblTaxCode.Margin = new Padding(4, 0, 4, 0);
        lblTaxCode.Name = "lblTaxCode";
        lblTaxCode.Size = new Size(43, 22);
        lblTaxCode.TabIndex = 20;
        lblTaxCode.Text = "کد پ.";
        // 
        // TxtKeyCode
        // 
        TxtKeyCode.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
        TxtKeyCode.BackColor = Color.FromArgb(255, 255, 255);
        TxtKeyCode.BorderStyle = BorderStyle.None;
        TxtKeyCode.Font = new Font(AppFonts.vazir, 9.2F);
        TxtKeyCode.ForeColor = Color.FromArgb(26, 46, 53);
        TxtKeyCode.Location = new System.Drawing.Point(10, 343);
        TxtKeyCode.Margin = new Padding(4);
        TxtKeyCode.Multiline = true;
        TxtKeyCode.Name = "TxtKeyCode";
        TxtKeyCode.ScrollBars = ScrollBars.Vertical;
        TxtKeyCode.Size = new Size(909, 124);
        TxtKeyCode.TabIndex = 22;
        // 
        // txtAccount
        // 
        txtAccount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtAccount.BackColor = Color.FromArgb(255, 255, 255);
        txtAccount.BorderStyle = BorderStyle.None;
        txtAccount.Font = new Font(AppFonts.vazir, 9.2F);
        txtAccount.ForeColor = Color.FromArgb(26, 46, 53);
        txtAccount.Location = new Point(10, 309);
        txtAccount.Margin = new Padding(3, 0, 3, 0);
        txtAccount.Name = "txtAccount";
        txtAccount.Size = new Size(909, 22);
        txtAccount.TabIndex = 21;
        // 
        // TxtEmail
        // 
        TxtEmail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtEmail.BackColor = Color.FromArgb(240, 245, 247);
        TxtEmail.BorderStyle = BorderStyle.None;
        TxtEmail.Font = new Font(AppFonts.vazir, 9.2F);
        TxtEmail.ForeColor = Color.FromArgb(74, 93, 102);
        TxtEmail.Location = new System.Drawing.Point(781, 217);
        TxtEmail.Margin = new Padding(3, 0, 3, 0);
        TxtEmail.Name = "TxtEmail";
        TxtEmail.ReadOnly = true;
        TxtEmail.Size = new Size(138, 22);
        TxtEmail.TabIndex = 261;
        // 
        // btnEmail
        // 
        btnEmail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnEmail.BackColor = Color.Transparent;
        btnEmail.FlatAppearance.BorderSize = 0;
        btnEmail.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnEmail.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnEmail.FlatStyle = FlatStyle.Flat;
        btnEmail.Font = new Font(AppFonts.vazir, 9.2F);
        btnEmail.ForeColor = Color.FromArgb(26, 46, 53);
        btnEmail.Image = (Image)resources.GetObject("btnEmail.Image");
        btnEmail.Location = new Point(760, 215);
        btnEmail.Name = "btnEmail";
        btnEmail.Size = new Size(24, 27);
        btnEmail.TabIndex = 17;
        btnEmail.TabStop = false;
        btnEmail.UseVisualStyleBackColor = false;
        btnEmail.Click += btnEmail_Click;
        // 
        // txtRemarks
        // 
        txtRemarks.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtRemarks.BackColor = Color.FromArgb(255, 255, 255);
        txtRemarks.BorderStyle = BorderStyle.None;
        txtRemarks.Font = new Font(AppFonts.vazir, 9.2F);
        txtRemarks.ForeColor = Color.FromArgb(26, 46, 53);
        txtRemarks.Location = new Point(214, 151);
        txtRemarks.Margin = new Padding(3, 0, 3, 0);
        txtRemarks.Name = "txtRemarks";
        txtRemarks.RightToLeft = RightToLeft.No;
        txtRemarks.Size = new Size(162, 22);
        txtRemarks.TabIndex = 13;
        txtRemarks.TextAlign = HorizontalAlignment.Center;
        // 
        // btnMobileNo
        // 
        btnMobileNo.BackColor = Color.Transparent;
        btnMobileNo.BackgroundImage = (Image)resources.GetObject("btnMobileNo.BackgroundImage");
        btnMobileNo.BackgroundImageLayout = ImageLayout.None;
        btnMobileNo.FlatAppearance.BorderSize = 0;
        btnMobileNo.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnMobileNo.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnMobileNo.FlatStyle = FlatStyle.Flat;
        btnMobileNo.Font = new Font(AppFonts.vazir, 9.2F);
        btnMobileNo.ForeColor = Color.FromArgb(26, 46, 53);
        btnMobileNo.Location = new System.Drawing.Point(100, 7);
        btnMobileNo.Margin = new Padding(0);
        btnMobileNo.Name = "btnMobileNo";
        btnMobileNo.RightToLeft = RightToLeft.No;
        btnMobileNo.Size = new Size(101, 27);
        btnMobileNo.TabIndex = 28;
        btnMobileNo.Text = "تلفن همراه";
        btnMobileNo.TextAlign = ContentAlignment.MiddleRight;
        btnMobileNo.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnMobileNo.UseVisualStyleBackColor = false;
        btnMobileNo.Click += btnMobileNo_Click;
        // 
        // TxtMobileNo
        // 
        TxtMobileNo.BackColor = Color.FromArgb(255, 255, 255);
        TxtMobileNo.BorderStyle = BorderStyle.None;
        TxtMobileNo.Font = new Font(AppFonts.vazir, 9.2F);
        TxtMobileNo.ForeColor = Color.FromArgb(26, 46, 53);
        TxtMobileNo.Location = new System.Drawing.Point(10, 8);
        TxtMobileNo.Mask = "09000000000";
        TxtMobileNo.Name = "TxtMobileNo";
        TxtMobileNo.RightToLeft = RightToLeft.No;
        TxtMobileNo.Size = new Size(88, 22);
        TxtMobileNo.TabIndex = 255;
        TxtMobileNo.TabStop = false;
        TxtMobileNo.TextAlign = HorizontalAlignment.Center;
        TxtMobileNo.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
        // 
        // lblContractNum
        // 
        lblContractNum.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblContractNum.AutoSize = true;
        lblContractNum.BackColor = Color.Transparent;
        lblContractNum.Font = new Font(AppFonts.vazir, 9.2F);
        lblContractNum.ForeColor = Color.FromArgb(26, 46, 53);
        lblContractNum.Location = new System.Drawing.Point(921, 250);
        lblContractNum.Margin = new Padding(4, 0, 4, 0);
        lblContractNum.Name = "lblContractNum";
        lblContractNum.Size = new Size(55, 22);
        lblContractNum.TabIndex = 248;
        lblContractNum.Text = "شماره کار:";
        // 
        // lblRemarks
        // 
        lblRemarks.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblRemarks.AutoSize = true;
        lblRemarks.BackColor = Color.Transparent;
        lblRemarks.Font = new Font(AppFonts.vazir, 9.2F);
        lblRemarks.ForeColor = Color.FromArgb(26, 46, 53);
        lblRemarks.Location = new System.Drawing.Point(380, 151);
        lblRemarks.Margin = new Padding(4, 0, 4, 0);
        lblRemarks.Name = "lblRemarks";
        lblRemarks.Size = new Size(73, 22);
        lblRemarks.TabIndex = 257;
        lblRemarks.Text = "توضیحات";
        // 
        // txtInquiryResult
        // 
        txtInquiryResult.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtInquiryResult.BackColor = Color.FromArgb(240, 245, 247);
        txtInquiryResult.BorderStyle = BorderStyle.None;
        txtInquiryResult.Font = new Font(AppFonts.vazir, 9.2F);
        txtInquiryResult.ForeColor = Color.FromArgb(74, 93, 102);
        txtInquiryResult.Location = new Point(232, 217);
        txtInquiryResult.Margin = new Padding(3, 0, 3, 0);
        txtInquiryResult.Name = "txtInquiryResult";
        txtInquiryResult.ReadOnly = true;
        txtInquiryResult.Size = new Size(120, 22);
        txtInquiryResult.TabIndex = 247;
        // 
        // txtTaxStatus
        // 
        txtTaxStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtTaxStatus.BackColor = Color.FromArgb(240, 245, 247);
        txtTaxStatus.BorderStyle = BorderStyle.None;
        txtTaxStatus.Font = new Font(AppFonts.vazir, 9.2F);
        txtTaxStatus.ForeColor = Color.FromArgb(74, 93, 102);
        txtTaxStatus.Location = new Point(488, 217);
        txtTaxStatus.Margin = new Padding(3, 0, 3, 0);
        txtTaxStatus.Name = "txtTaxStatus";
        txtTaxStatus.ReadOnly = true;
        txtTaxStatus.Size = new Size(139, 22);
        txtTaxStatus.TabIndex = 246;
        // 
        // TxtCompanyName
        // 
        TxtCompanyName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtCompanyName.BackColor = Color.FromArgb(255, 255, 255);
        TxtCompanyName.BorderStyle = BorderStyle.None;
        TxtCompanyName.Font = new Font(AppFonts.vazir, 9.2F);
        TxtCompanyName.ForeColor = Color.FromArgb(26, 46, 53);
        TxtCompanyName.Location = new System.Drawing.Point(214, 52);
        TxtCompanyName.Margin = new Padding(3, 0, 3, 0);
        TxtCompanyName.Name = "TxtCompanyName";
        TxtCompanyName.Size = new Size(413, 22);
        TxtCompanyName.TabIndex = 4;
        // 
        // txtTitle
        // 
        txtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtTitle.BackColor = Color.FromArgb(255, 255, 255);
        txtTitle.BorderStyle = BorderStyle.None;
        txtTitle.Font = new Font(AppFonts.vazir, 9.2F);
        txtTitle.ForeColor = Color.FromArgb(26, 46, 53);
        txtTitle.Location = new Point(464, 118);
        txtTitle.Margin = new Padding(3, 0, 3, 0);
        txtTitle.Name = "txtTitle";
        txtTitle.RightToLeft = RightToLeft.No;
        txtTitle.Size = new Size(162, 22);
        txtTitle.TabIndex = 9;
        txtTitle.TextAlign = HorizontalAlignment.Center;
        // 
        // txtTime
        // 
        txtTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtTime.BackColor = Color.FromArgb(255, 255, 255);
        txtTime.BorderStyle = BorderStyle.None;
        txtTime.Font = new Font(AppFonts.vazir, 9.2F);
        txtTime.ForeColor = Color.FromArgb(26, 46, 53);
        txtTime.Location = new Point(214, 85);
        txtTime.Margin = new Padding(3, 0, 3, 0);
        txtTime.Name = "txtTime";
        txtTime.RightToLeft = RightToLeft.No;
        txtTime.Size = new Size(162, 22);
        txtTime.TabIndex = 7;
        txtTime.TextAlign = HorizontalAlignment.Center;
        // 
        // txtBranchTitle
        // 
        txtBranchTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtBranchTitle.BackColor = Color.FromArgb(255, 255, 255);
        txtBranchTitle.BorderStyle = BorderStyle.None;
        txtBranchTitle.Font = new Font(AppFonts.vazir, 9.2F);
        txtBranchTitle.ForeColor = Color.FromArgb(26, 46, 53);
        txtBranchTitle.Location = new Point(214, 118);
        txtBranchTitle.Margin = new Padding(3, 0, 3, 0);
        txtBranchTitle.Name = "txtBranchTitle";
        txtBranchTitle.RightToLeft = RightToLeft.No;
        txtBranchTitle.Size = new Size(162, 22);
        txtBranchTitle.TabIndex = 10;
        txtBranchTitle.TextAlign = HorizontalAlignment.Center;
        // 
        // txtManager
        // 
        txtManager.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtManager.BackColor = Color.FromArgb(255, 255, 255);
        txtManager.BorderStyle = BorderStyle.None;
        txtManager.Font = new Font(AppFonts.vazir, 9.2F);
        txtManager.ForeColor = Color.FromArgb(26, 46, 53);
        txtManager.Location = new Point(761, 151);
        txtManager.Margin = new Padding(3, 0, 3, 0);
        txtManager.Name = "txtManager";
        txtManager.RightToLeft = RightToLeft.No;
        txtManager.Size = new Size(158, 22);
        txtManager.TabIndex = 11;
        txtManager.TextAlign = HorizontalAlignment.Center;
        // 
        // btnInquiry
        // 
        btnInquiry.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnInquiry.BackColor = Color.Transparent;
        btnInquiry.BackgroundImage = (Image)resources.GetObject("btnInquiry.BackgroundImage");
        btnInquiry.BackgroundImageLayout = ImageLayout.None;
        btnInquiry.FlatAppearance.BorderSize = 0;
        btnInquiry.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnInquiry.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnInquiry.FlatStyle = FlatStyle.Flat;
        btnInquiry.Font = new Font(AppFonts.vazir, 9.2F);
        btnInquiry.ForeColor = Color.FromArgb(26, 46, 53);
        btnInquiry.Location = new Point(381, 214);
        btnInquiry.Name = "btnInquiry";
        btnInquiry.RightToLeft = RightToLeft.No;
        btnInquiry.Size = new Size(63, 27);
        btnInquiry.TabIndex = 18;
        btnInquiry.TabStop = false;
        btnInquiry.Text = "";
        btnInquiry.TextAlign = ContentAlignment.MiddleRight;
        btnInquiry.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnInquiry.UseVisualStyleBackColor = false;
        btnInquiry.Click += btnInquiry_Click;
        // 
        // btnTaxStatus
        // 
        btnTaxStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnTaxStatus.BackColor = Color.Transparent;
        btnTaxStatus.BackgroundImage = (Image)resources.GetObject("btnTaxStatus.BackgroundImage");
        btnTaxStatus.BackgroundImageLayout = ImageLayout.None;
        btnTaxStatus.FlatAppearance.BorderSize = 0;
        btnTaxStatus.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnTaxStatus.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnTaxStatus.FlatStyle = FlatStyle.Flat;
        btnTaxStatus.Font = new Font(AppFonts.vazir, 9.2F);
        btnTaxStatus.ForeColor = Color.FromArgb(26, 46, 53);
        btnTaxStatus.Location = new Point(633, 214);
        btnTaxStatus.Margin = new Padding(0);
        btnTaxStatus.Name = "btnTaxStatus";
        btnTaxStatus.RightToLeft = RightToLeft.No;
        btnTaxStatus.Size = new Size(94, 27);
        btnTaxStatus.TabIndex = 17;
        btnTaxStatus.TabStop = false;
        btnTaxStatus.Text = "";
        btnTaxStatus.TextAlign = ContentAlignment.MiddleRight;
        btnTaxStatus.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnTaxStatus.UseVisualStyleBackColor = false;
        btnTaxStatus.Click += btnTaxStatus_Click;
        // 
        // btnShowInquiry
        // 
        btnShowInquiry.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnShowInquiry.BackColor = Color.Transparent;
        btnShowInquiry.FlatAppearance.BorderSize = 0;
        btnShowInquiry.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnShowInquiry.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnShowInquiry.FlatStyle = FlatStyle.Flat;
        btnShowInquiry.Font = new Font(AppFonts.vazir, 9.2F);
        btnShowInquiry.ForeColor = Color.FromArgb(26, 46, 53);
        btnShowInquiry.Image = (Image)resources.GetObject("btnShowInquiry.Image");
        btnShowInquiry.Location = new Point(211, 215);
        btnShowInquiry.Name = "btnShowInquiry";
        btnShowInquiry.Size = new Size(24, 27);
        btnShowInquiry.TabIndex = 21;
        btnShowInquiry.TabStop = false;
        btnShowInquiry.UseVisualStyleBackColor = false;
        btnShowInquiry.Click += btnShowInquiry_Click;
        // 
        // label12
        // 
        label12.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label12.AutoSize = true;
        label12.BackColor = Color.Transparent;
        label12.Font = new Font(AppFonts.vazir, 9.2F);
        label12.ForeColor = Color.FromArgb(26, 46, 53);
        label12.Location = new System.Drawing.Point(631, 52);
        label12.Margin = new Padding(4, 0, 4, 0);
        label12.Name = "label12";
        label12.Size = new Size(68, 22);
        label12.TabIndex = 240;
        label12.Text = "نام شرکت:";
        // 
        // btnTaxCode
        // 
        btnTaxCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnTaxCode.BackColor = Color.Transparent;
        btnTaxCode.FlatAppearance.BorderSize = 0;
        btnTaxCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnTaxCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnTaxCode.FlatStyle = FlatStyle.Flat;
        btnTaxCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnTaxCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnTaxCode.Image = (Image)resources.GetObject("btnTaxCode.Image");
        btnTaxCode.Location = new System.Drawing.Point(465, 215);
        btnTaxCode.Name = "btnTaxCode";
        btnTaxCode.Size = new Size(24, 27);
        btnTaxCode.TabIndex = 19;
        btnTaxCode.TabStop = false;
        btnTaxCode.UseVisualStyleBackColor = false;
        btnTaxCode.Click += btnTaxCode_Click;
        // 
        // label13
        // 
        label13.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label13.AutoSize = true;
        label13.BackColor = Color.Transparent;
        label13.Font = new Font(AppFonts.vazir, 9.2F);
        label13.ForeColor = Color.FromArgb(26, 46, 53);
        label13.Location = new System.Drawing.Point(631, 118);
        label13.Margin = new Padding(4, 0, 4, 0);
        label13.Name = "label13";
        label13.Size = new Size(43, 22);
        label13.TabIndex = 245;
        label13.Text = "عنوان:";
        // 
        // lblTime
        // 
        lblTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblTime.AutoSize = true;
        lblTime.BackColor = Color.Transparent;
        lblTime.Font = new Font(AppFonts.vazir, 9.2F);
        lblTime.ForeColor = Color.FromArgb(26, 46, 53);
        lblTime.Location = new System.Drawing.Point(380, 85);
        lblTime.Margin = new Padding(4, 0, 4, 0);
        lblTime.Name = "lblTime";
        lblTime.Size = new Size(47, 22);
        lblTime.TabIndex = 241;
        lblTime.Text = "ساعت:";
        // 
        // lblBranchName
        // 
        lblBranchName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblBranchName.AutoSize = true;
        lblBranchName.BackColor = Color.Transparent;
        lblBranchName.Font = new Font(AppFonts.vazir, 9.2F);
        lblBranchName.ForeColor = Color.FromArgb(26, 46, 53);
        lblBranchName.Location = new System.Drawing.Point(380, 118);
        lblBranchName.Margin = new Padding(4, 0, 4, 0);
        lblBranchName.Name = "lblBranchName";
        lblBranchName.Size = new Size(42, 22);
        lblBranchName.TabIndex = 242;
        lblBranchName.Text = "عنوان:";
        // 
        // lblCompanyNameEN
        // 
        lblCompanyNameEN.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblCompanyNameEN.AutoSize = true;
        lblCompanyNameEN.BackColor = Color.Transparent;
        lblCompanyNameEN.Font = new Font(AppFonts.vazir, 9.2F);
        lblCompanyNameEN.ForeColor = Color.FromArgb(26, 46, 53);
        lblCompanyNameEN.Location = new System.Drawing.Point(631, 151);
        lblCompanyNameEN.Margin = new Padding(4, 0, 4, 0);
        lblCompanyNameEN.Name = "lblCompanyNameEN";
        lblCompanyNameEN.Size = new Size(94, 22);
        lblCompanyNameEN.TabIndex = 243;
        lblCompanyNameEN.Text = "سابقه مودیان:";
        // 
        // TxtJuridicalCode
        // 
        TxtJuridicalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtJuridicalCode.BackColor = Color.FromArgb(240, 245, 247);
        TxtJuridicalCode.BorderStyle = BorderStyle.None;
        TxtJuridicalCode.Font = new Font(AppFonts.vazir, 9.2F);
        TxtJuridicalCode.ForeColor = Color.FromArgb(74, 93, 102);
        TxtJuridicalCode.Location = new System.Drawing.Point(781, 85);
        TxtJuridicalCode.Margin = new Padding(3, 0, 3, 0);
        TxtJuridicalCode.Name = "TxtJuridicalCode";
        TxtJuridicalCode.ReadOnly = true;
        TxtJuridicalCode.Size = new Size(138, 22);
        TxtJuridicalCode.TabIndex = 226;
        // 
        // txtPersonCode
        // 
        txtPersonCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtPersonCode.BackColor = Color.FromArgb(255, 255, 255);
        txtPersonCode.BorderStyle = BorderStyle.None;
        txtPersonCode.Font = new Font(AppFonts.vazir, 9.2F);
        txtPersonCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtPersonCode.Location = new Point(761, 52);
        txtPersonCode.Margin = new Padding(3, 0, 3, 0);
        txtPersonCode.MaxLength = 9;
        txtPersonCode.Name = "txtPersonCode";
        txtPersonCode.RightToLeft = RightToLeft.No;
        txtPersonCode.Size = new Size(158, 22);
        txtPersonCode.TabIndex = 3;
        txtPersonCode.TabStop = false;
        txtPersonCode.TextAlign = HorizontalAlignment.Center;
        // 
        // txtSource
        // 
        txtSource.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtSource.BackColor = Color.FromArgb(255, 255, 255);
        txtSource.BorderStyle = BorderStyle.None;
        txtSource.Font = new Font(AppFonts.vazir, 9.2F);
        txtSource.ForeColor = Color.FromArgb(26, 46, 53);
        txtSource.Location = new Point(761, 118);
        txtSource.Margin = new Padding(3, 0, 3, 0);
        txtSource.Name = "txtSource";
        txtSource.RightToLeft = RightToLeft.No;
        txtSource.Size = new Size(158, 22);
        txtSource.TabIndex = 8;
        txtSource.TextAlign = HorizontalAlignment.Center;
        // 
        // btnJuridicalCode
        // 
        btnJuridicalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnJuridicalCode.BackColor = Color.Transparent;
        btnJuridicalCode.FlatAppearance.BorderSize = 0;
        btnJuridicalCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnJuridicalCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnJuridicalCode.FlatStyle = FlatStyle.Flat;
        btnJuridicalCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnJuridicalCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnJuridicalCode.Image = (Image)resources.GetObject("btnJuridicalCode.Image");
        btnJuridicalCode.Location = new Point(760, 83);
        btnJuridicalCode.Name = "btnJuridicalCode";
        btnJuridicalCode.Size = new Size(24, 27);
        btnJuridicalCode.TabIndex = 3;
        btnJuridicalCode.TabStop = false;
        btnJuridicalCode.UseVisualStyleBackColor = false;
        btnJuridicalCode.Click += btnJuridicalCode_Click;
        // 
        // lblRegistrationNo
        // 
        lblRegistrationNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblRegistrationNo.AutoSize = true;
        lblRegistrationNo.BackColor = Color.Transparent;
        lblRegistrationNo.Font = new Font(AppFonts.vazir, 9.2F);
        lblRegistrationNo.ForeColor = Color.FromArgb(26, 46, 53);
        lblRegistrationNo.Location = new Point(921, 184);
        lblRegistrationNo.Margin = new Padding(4, 0, 4, 0);
        lblRegistrationNo.Name = "lblRegistrationNo";
        lblRegistrationNo.Size = new Size(72, 22);
        lblRegistrationNo.TabIndex = 272;
        lblRegistrationNo.Text = "";
        // 
        // lblPartner
        // 
        lblPartner.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblPartner.AutoSize = true;
        lblPartner.BackColor = Color.Transparent;
        lblPartner.Font = new Font(AppFonts.vazir, 9.2F);
        lblPartner.ForeColor = Color.FromArgb(26, 46, 53);
        lblPartner.Location = new System.Drawing.Point(921, 343);
        lblPartner.Margin = new Padding(4, 0, 4, 0);
        lblPartner.Name = "lblPartner";
        lblPartner.Size = new Size(63, 22);
        lblPartner.TabIndex = 267;
        lblPartner.Text = "همکار";
        // 
        // lblAccount
        // 
        lblAccount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblAccount.AutoSize = true;
        lblAccount.BackColor = Color.Transparent;
        lblAccount.Font = new Font(AppFonts.vazir, 9.2F);
        lblAccount.ForeColor = Color.FromArgb(26, 46, 53);
        lblAccount.Location = new System.Drawing.Point(921, 309);
        lblAccount.Margin = new Padding(4, 0, 4, 0);
        lblAccount.Name = "lblAccount";
        lblAccount.Size = new Size(44, 22);
        lblAccount.TabIndex = 265;
        lblAccount.Text = "حساب";
        // 
        // btnEditExportAccount
        // 
        btnEditExportAccount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnEditExportAccount.BackColor = Color.Transparent;
        btnEditExportAccount.BackgroundImage = (Image)resources.GetObject("btnEditExportAccount.BackgroundImage");
        btnEditExportAccount.BackgroundImageLayout = ImageLayout.None;
        btnEditExportAccount.FlatAppearance.BorderSize = 0;
        btnEditExportAccount.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnEditExportAccount.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnEditExportAccount.FlatStyle = FlatStyle.Flat;
        btnEditExportAccount.Font = new Font(AppFonts.vazir, 9.2F);
        btnEditExportAccount.ForeColor = Color.FromArgb(26, 46, 53);
        btnEditExportAccount.Location = new System.Drawing.Point(921, 214);
        btnEditExportAccount.Name = "btnEditExportAccount";
        btnEditExportAccount.RightToLeft = RightToLeft.No;
        btnEditExportAccount.Size = new Size(75, 27);
        btnEditExportAccount.TabIndex = 16;
        btnEditExportAccount.TabStop = false;
        btnEditExportAccount.Text = "لیست حساب ها";
        btnEditExportAccount.TextAlign = ContentAlignment.MiddleRight;
        btnEditExportAccount.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnEditExportAccount.UseVisualStyleBackColor = false;
        btnEditExportAccount.Click += btnEditExportAccount_Click;
        // 
        // lblManager
        // 
        lblManager.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblManager.AutoSize = true;
        lblManager.BackColor = Color.Transparent;
        lblManager.Font = new Font(AppFonts.vazir, 9.2F);
        lblManager.ForeColor = Color.FromArgb(26, 46, 53);
        lblManager.Location = new System.Drawing.Point(921, 151);
        lblManager.Margin = new Padding(4, 0, 4, 0);
        lblManager.Name = "lblManager";
        lblManager.Size = new Size(67, 22);
        lblManager.TabIndex = 244;
        lblManager.Text = "مدیر عامل:";
        // 
        // btnSearchJuridicalCode
        // 
        btnSearchJuridicalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchJuridicalCode.BackColor = Color.Transparent;
        btnSearchJuridicalCode.BackgroundImage = (Image)resources.GetObject("btnSearchJuridicalCode.BackgroundImage");
        btnSearchJuridicalCode.BackgroundImageLayout = ImageLayout.None;
        btnSearchJuridicalCode.FlatAppearance.BorderSize = 0;
        btnSearchJuridicalCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchJuridicalCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchJuridicalCode.FlatStyle = FlatStyle.Flat;
        btnSearchJuridicalCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchJuridicalCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchJuridicalCode.Location = new System.Drawing.Point(921, 82);
        btnSearchJuridicalCode.Name = "btnSearchJuridicalCode";
        btnSearchJuridicalCode.RightToLeft = RightToLeft.No;
        btnSearchJuridicalCode.Size = new Size(83, 27);
        btnSearchJuridicalCode.TabIndex = 5;
        btnSearchJuridicalCode.TabStop = false;
        btnSearchJuridicalCode.Text = " کد مودی:";
        btnSearchJuridicalCode.TextAlign = ContentAlignment.MiddleRight;
        btnSearchJuridicalCode.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSearchJuridicalCode.UseVisualStyleBackColor = false;
        btnSearchJuridicalCode.Click += btnSearchJuridicalCode_Click;
        // 
        // label10
        // 
        label10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label10.AutoSize = true;
        label10.BackColor = Color.Transparent;
        label10.Font = new Font(AppFonts.vazir, 9.2F);
        label10.ForeColor = Color.FromArgb(26, 46, 53);
        label10.Location = new System.Drawing.Point(921, 52);
        label10.Margin = new Padding(4, 0, 4, 0);
        label10.Name = "label10";
        label10.Size = new Size(66, 22);
        label10.TabIndex = 223;
        label10.Text = "نام قرارداد";
        // 
        // label11
        // 
        label11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label11.AutoSize = true;
        label11.BackColor = Color.Transparent;
        label11.Font = new Font(AppFonts.vazir, 9.2F);
        label11.ForeColor = Color.FromArgb(26, 46, 53);
        label11.Location = new System.Drawing.Point(921, 118);
        label11.Margin = new Padding(4, 0, 4, 0);
        label11.Name = "label11";
        label11.Size = new Size(37, 22);
        label11.TabIndex = 225;
        label11.Text = "منبع:";
        // 
        // TabPersonList
        // 
        TabPersonList.BackColor = Color.FromArgb(235, 242, 244);
        TabPersonList.Controls.Add(btnPrintPersonList);
        TabPersonList.Controls.Add(dgPersons);
        TabPersonList.Font = new Font(AppFonts.vazir, 9.2F);
        TabPersonList.ForeColor = Color.FromArgb(26, 46, 53);
        TabPersonList.Location = new System.Drawing.Point(0, 32);
        TabPersonList.Name = "TabPersonList";
        TabPersonList.Padding = new Padding(3);
        TabPersonList.Size = new Size(1023, 474);
        TabPersonList.TabIndex = 4;
        TabPersonList.Text = "لیست ودیان";
        // 
        // btnPrintPersonList
        // 
        btnPrintPersonList.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnPrintPersonList.BackColor = Color.Transparent;
        btnPrintPersonList.BackgroundImage = (Image)resources.GetObject("btnPrintPersonList.BackgroundImage");
        btnPrintPersonList.BackgroundImageLayout = ImageLayout.None;
        btnPrintPersonList.FlatAppearance.BorderSize = 0;
        btnPrintPersonList.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnPrintPersonList.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnPrintPersonList.FlatStyle = FlatStyle.Flat;
        btnPrintPersonList.Font = new Font(AppFonts.vazir, 9.2F);
        btnPrintPersonList.ForeColor = Color.FromArgb(26, 46, 53);
        btnPrintPersonList.Location = new System.Drawing.Point(812, 14);
        btnPrintPersonList.Name = "btnPrintPersonList";
        btnPrintPersonList.RightToLeft = RightToLeft.No;
        btnPrintPersonList.Size = new Size(181, 27);
        btnPrintPersonList.TabIndex = 292;
        btnPrintPersonList.Text = "چاپ لیست مودیان";
        btnPrintPersonList.TextAlign = ContentAlignment.MiddleRight;
        btnPrintPersonList.UseVisualStyleBackColor = false;
        btnPrintPersonList.Click += btnPrintPersonList_Click;
        // 
        // dgPersons
        // 
        dgPersons.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
        dgPersons.BackgroundColor = Color.FromArgb(168, 203, 216);
        dgPersons.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle6.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle6.Font = new Font(AppFonts.vazir, 8.28F, FontStyle.Bold);
        dataGridViewCellStyle6.ForeColor = Color.Black;
        dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
        dgPersons.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
        dgPersons.ColumnHeadersHeight = 32;
        dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle7.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle7.Font = new Font(AppFonts.vazir, 9.2F);
        dataGridViewCellStyle7.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle7.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle7.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle7.WrapMode = DataGridViewTriState.False;
        dgPersons.DefaultCellStyle = dataGridViewCellStyle7;
        dgPersons.EnableHeadersVisualStyles = false;
        dgPersons.Font = new Font(AppFonts.vazir, 9.2F);
        dgPersons.Location = new System.Drawing.Point(3, 52);
        dgPersons.Name = "dgPersons";
        dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle8.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle8.Font = new Font(AppFonts.vazir, 9.5F);
        dataGridViewCellStyle8.ForeColor = Color.Black;
        dataGridViewCellStyle8.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle8.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
        dgPersons.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
        dgPersons.RowHeadersWidth = 15;
        dgPersons.Size = new Size(1002, 418);
        dgPersons.TabIndex = 0;
        // 
        // TabTotals
        // 
        TabTotals.BackColor = Color.FromArgb(235, 242, 244);
        TabTotals.Controls.Add(dataGridViewTotals1);
        TabTotals.Font = new Font(AppFonts.vazir, 9.2F);
        TabTotals.ForeColor = Color.FromArgb(26, 46, 53);
        TabTotals.Location = new System.Drawing.Point(0, 32);
        TabTotals.Name = "TabTotals";
        TabTotals.Padding = new Padding(3);
        TabTotals.Size = new Size(1023, 474);
        TabTotals.TabIndex = 1;
        TabTotals.Text = "جمع به جمع";
        // 
        // dataGridViewTotals1
        // 
        dataGridViewTotals1.AllowUserToOrderColumns = true;
        dataGridViewTotals1.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
        dataGridViewTotals1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        dataGridViewTotals1.BackgroundColor = Color.FromArgb(168, 203, 216);
        dataGridViewTotals1.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle9.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle9.Font = new Font(AppFonts.vazir, 8.28F, FontStyle.Bold);
        dataGridViewCellStyle9.ForeColor = Color.Black;
        dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
        dataGridViewTotals1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
        dataGridViewTotals1.ColumnHeadersHeight = 32;
        dataGridViewTotals1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle10.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle10.Font = new Font(AppFonts.vazir, 9.2F);
        dataGridViewCellStyle10.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle10.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle10.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle10.WrapMode = DataGridViewTriState.False;
        dataGridViewTotals1.DefaultCellStyle = dataGridViewCellStyle10;
        dataGridViewTotals1.EnableHeadersVisualStyles = false;
        dataGridViewTotals1.Font = new Font(AppFonts.vazir, 9.2F);
        dataGridViewTotals1.Location = new System.Drawing.Point(3, 3);
        dataGridViewTotals1.Name = "dataGridViewTotals1";
        dataGridViewTotals1.RightToLeft = RightToLeft.Yes;
        dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle11.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle11.Font = new Font(AppFonts.vazir, 9.5F);
        dataGridViewCellStyle11.ForeColor = Color.Black;
        dataGridViewCellStyle11.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle11.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle11.WrapMode = DataGridViewTriState.True;
        dataGridViewTotals1.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
        dataGridViewTotals1.RowHeadersWidth = 15;
        dataGridViewTotals1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        dataGridViewTotals1.Size = new Size(1002, 470);
        dataGridViewTotals1.TabIndex = 0;
        dataGridViewTotals1.TotalRowBackColor = Color.FromArgb(106, 168, 177);
        dataGridViewTotals1.TotalRowFont = new Font(AppFonts.vazir, 9.5F);
        dataGridViewTotals1.TotalRowForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewTotals1.TotalRowHeight = 25;
        // 
        // TabSearch
        // 
        TabSearch.BackColor = Color.FromArgb(235, 242, 244);
        TabSearch.Controls.Add(grbSearch);
        TabSearch.Controls.Add(pnlNationalCode);
        TabSearch.Controls.Add(pnlEconomicCode);
        TabSearch.Controls.Add(grpTaxIdentityCode);
        TabSearch.Controls.Add(txtAddressExport);
        TabSearch.Controls.Add(lblAddressExport);
        TabSearch.Controls.Add(txtAddress);
        TabSearch.Controls.Add(txtNameExport);
        TabSearch.Controls.Add(txtIdentificationCode);
        TabSearch.Controls.Add(lblAccountHolderExport);
        TabSearch.Controls.Add(txtAccountHolderExport);
        TabSearch.Controls.Add(label7);
        TabSearch.Controls.Add(txtPostBox);
        TabSearch.Controls.Add(label2);
        TabSearch.Controls.Add(txtEmailExport);
        TabSearch.Controls.Add(label4);
        TabSearch.Controls.Add(label5);
        TabSearch.Controls.Add(label6);
        TabSearch.Font = new Font(AppFonts.vazir, 9.2F);
        TabSearch.ForeColor = Color.FromArgb(26, 46, 53);
        TabSearch.Location = new System.Drawing.Point(0, 32);
        TabSearch.Name = "TabSearch";
        TabSearch.Padding = new Padding(3);
        TabSearch.Size = new Size(1023, 474);
        TabSearch.TabIndex = 3;
        TabSearch.Text = "جستجو";
        // 
        // grbSearch
        // 
        grbSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grbSearch.BackColor = Color.Transparent;
        grbSearch.Controls.Add(btnSearch);
        grbSearch.Controls.Add(lblSearchResult);
        grbSearch.Controls.Add(TxtEconomicCodeSearch);
        grbSearch.Controls.Add(TxtNationalCodeSearch);
        grbSearch.Controls.Add(btnCompanyName);
        grbSearch.Controls.Add(label15);
        grbSearch.Font = new Font(AppFonts.vazir, 9.2F);
        grbSearch.ForeColor = Color.FromArgb(26, 46, 53);
        grbSearch.Location = new System.Drawing.Point(24, 9);
        grbSearch.Name = "grbSearch";
        grbSearch.Size = new Size(971, 95);
        grbSearch.TabIndex = 305;
        grbSearch.TabStop = false;
        grbSearch.Text = "مشخصات مودی";
        // 
        // btnSearch
        // 
        btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearch.BackColor = Color.Transparent;
        btnSearch.BackgroundImage = (Image)resources.GetObject("btnSearch.BackgroundImage");
        btnSearch.BackgroundImageLayout = ImageLayout.None;
        btnSearch.FlatAppearance.BorderSize = 0;
        btnSearch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearch.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearch.FlatStyle = FlatStyle.Flat;
        btnSearch.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearch.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearch.Location = new System.Drawing.Point(739, 25);
        btnSearch.Name = "btnSearch";
        btnSearch.RightToLeft = RightToLeft.No;
        btnSearch.Size = new Size(191, 27);
        btnSearch.TabIndex = 298;
        btnSearch.TabStop = false;
        btnSearch.Text = "جستجو";
        btnSearch.TextAlign = ContentAlignment.MiddleRight;
        btnSearch.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSearch.UseVisualStyleBackColor = false;
        btnSearch.Click += btnSearch_Click;
        // 
        // lblSearchResult
        // 
        lblSearchResult.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblSearchResult.BackColor = Color.Transparent;
        lblSearchResult.Font = new Font(AppFonts.vazir, 9.2F);
        lblSearchResult.ForeColor = Color.FromArgb(26, 46, 53);
        lblSearchResult.Location = new Point(194, 61);
        lblSearchResult.Margin = new Padding(4, 0, 4, 0);
        lblSearchResult.Name = "lblSearchResult";
        lblSearchResult.Size = new Size(539, 21);
        lblSearchResult.TabIndex = 303;
        lblSearchResult.Text = "";
        // 
        // TxtEconomicCodeSearch
        // 
        TxtEconomicCodeSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtEconomicCodeSearch.BackColor = Color.FromArgb(240, 245, 247);
        TxtEconomicCodeSearch.BorderStyle = BorderStyle.None;
        TxtEconomicCodeSearch.Font = new Font(AppFonts.vazir, 9.2F);
        TxtEconomicCodeSearch.ForeColor = Color.FromArgb(74, 93, 102);
        TxtEconomicCodeSearch.Location = new System.Drawing.Point(595, 28);
        TxtEconomicCodeSearch.Margin = new Padding(3, 0, 3, 0);
        TxtEconomicCodeSearch.Name = "TxtEconomicCodeSearch";
        TxtEconomicCodeSearch.ReadOnly = true;
        TxtEconomicCodeSearch.Size = new Size(138, 22);
        TxtEconomicCodeSearch.TabIndex = 300;
        // 
        // TxtNationalCodeSearch
        // 
        TxtNationalCodeSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        TxtNationalCodeSearch.BackColor = Color.FromArgb(255, 255, 255);
        TxtNationalCodeSearch.BorderStyle = BorderStyle.None;
        TxtNationalCodeSearch.Font = new Font(AppFonts.vazir, 9.2F);
        TxtNationalCodeSearch.ForeColor = Color.FromArgb(26, 46, 53);
        TxtNationalCodeSearch.Location = new System.Drawing.Point(740, 61);
        TxtNationalCodeSearch.Margin = new Padding(3, 0, 3, 0);
        TxtNationalCodeSearch.Name = "TxtNationalCodeSearch";
        TxtNationalCodeSearch.RightToLeft = RightToLeft.No;
        TxtNationalCodeSearch.Size = new Size(123, 22);
        TxtNationalCodeSearch.TabIndex = 301;
        TxtNationalCodeSearch.TextAlign = HorizontalAlignment.Center;
        // 
        // btnCompanyName
        // 
        btnCompanyName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnCompanyName.BackColor = Color.Transparent;
        btnCompanyName.FlatAppearance.BorderSize = 0;
        btnCompanyName.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCompanyName.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCompanyName.FlatStyle = FlatStyle.Flat;
        btnCompanyName.Font = new Font(AppFonts.vazir, 9.2F);
        btnCompanyName.ForeColor = Color.FromArgb(26, 46, 53);
        btnCompanyName.Image = (Image)resources.GetObject("btnCompanyName.Image");
        btnCompanyName.Location = new System.Drawing.Point(572, 26);
        btnCompanyName.Name = "btnCompanyName";
        btnCompanyName.Size = new Size(24, 27);
        btnCompanyName.TabIndex = 299;
        btnCompanyName.TabStop = false;
        btnCompanyName.UseVisualStyleBackColor = false;
        btnCompanyName.Click += btnCompanyName_Click;
        // 
        // label15
        // 
        label15.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label15.AutoSize = true;
        label15.BackColor = Color.Transparent;
        label15.Font = new Font(AppFonts.vazir, 9.2F);
        label15.ForeColor = Color.FromArgb(26, 46, 53);
        label15.Location = new System.Drawing.Point(870, 61);
        label15.Margin = new Padding(4, 0, 4, 0);
        label15.Name = "label15";
        label15.Size = new Size(87, 22);
        label15.TabIndex = 302;
        label15.Text = "شماره ملی:";
        // 
        // pnlNationalCode
        // 
        pnlNationalCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        pnlNationalCode.BackColor = Color.FromArgb(235, 242, 244);
        pnlNationalCode.Controls.Add(txtNationalCodeSearch);
        pnlNationalCode.Controls.Add(btnSearchNationalCodeSearch);
        pnlNationalCode.Font = new Font(AppFonts.vazir, 9.2F);
        pnlNationalCode.ForeColor = Color.FromArgb(26, 46, 53);
        pnlNationalCode.Location = new System.Drawing.Point(24, 220);
        pnlNationalCode.Name = "pnlNationalCode";
        pnlNationalCode.Size = new Size(969, 47);
        pnlNationalCode.TabIndex = 275;
        // 
        // txtNationalCodeSearch
        // 
        txtNationalCodeSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtNationalCodeSearch.BackColor = Color.FromArgb(255, 255, 255);
        txtNationalCodeSearch.BorderStyle = BorderStyle.None;
        txtNationalCodeSearch.Font = new Font(AppFonts.vazir, 9.2F);
        txtNationalCodeSearch.ForeColor = Color.FromArgb(26, 46, 53);
        txtNationalCodeSearch.Location = new System.Drawing.Point(40, 5);
        txtNationalCodeSearch.Margin = new Padding(3, 0, 3, 0);
        txtNationalCodeSearch.Multiline = true;
        txtNationalCodeSearch.Name = "txtNationalCodeSearch";
        txtNationalCodeSearch.Size = new Size(793, 36);
        txtNationalCodeSearch.TabIndex = 272;
        // 
        // btnSearchNationalCodeSearch
        // 
        btnSearchNationalCodeSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchNationalCodeSearch.BackColor = Color.Transparent;
        btnSearchNationalCodeSearch.BackgroundImage = (Image)resources.GetObject("btnSearchNationalCodeSearch.BackgroundImage");
        btnSearchNationalCodeSearch.BackgroundImageLayout = ImageLayout.None;
        btnSearchNationalCodeSearch.FlatAppearance.BorderSize = 0;
        btnSearchNationalCodeSearch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchNationalCodeSearch.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchNationalCodeSearch.FlatStyle = FlatStyle.Flat;
        btnSearchNationalCodeSearch.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchNationalCodeSearch.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchNationalCodeSearch.Location = new System.Drawing.Point(836, 4);
        btnSearchNationalCodeSearch.Margin = new Padding(0);
        btnSearchNationalCodeSearch.Name = "btnSearchNationalCodeSearch";
        btnSearchNationalCodeSearch.RightToLeft = RightToLeft.No;
        btnSearchNationalCodeSearch.Size = new Size(128, 27);
        btnSearchNationalCodeSearch.TabIndex = 271;
        btnSearchNationalCodeSearch.TabStop = false;
        btnSearchNationalCodeSearch.Text = "مشاهده شماره ملی";
        btnSearchNationalCodeSearch.TextAlign = ContentAlignment.MiddleRight;
        btnSearchNationalCodeSearch.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSearchNationalCodeSearch.UseVisualStyleBackColor = false;
        btnSearchNationalCodeSearch.Click += btnSearchNationalCodeSearch_Click;
        // 
        // pnlEconomicCode
        // 
        pnlEconomicCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        pnlEconomicCode.BackColor = Color.FromArgb(235, 242, 244);
        pnlEconomicCode.Controls.Add(txtEconomicCodeSearch);
        pnlEconomicCode.Controls.Add(btnSearchEconomicCodeSearch);
        pnlEconomicCode.Font = new Font(AppFonts.vazir, 9.2F);
        pnlEconomicCode.ForeColor = Color.FromArgb(26, 46, 53);
        pnlEconomicCode.Location = new System.Drawing.Point(24, 173);
        pnlEconomicCode.Name = "pnlEconomicCode";
        pnlEconomicCode.Size = new Size(969, 47);
        pnlEconomicCode.TabIndex = 274;
        // 
        // txtEconomicCodeSearch
        // 
        txtEconomicCodeSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtEconomicCodeSearch.BackColor = Color.FromArgb(255, 255, 255);
        txtEconomicCodeSearch.BorderStyle = BorderStyle.None;
        txtEconomicCodeSearch.Font = new Font(AppFonts.vazir, 9.2F);
        txtEconomicCodeSearch.ForeColor = Color.FromArgb(26, 46, 53);
        txtEconomicCodeSearch.Location = new System.Drawing.Point(40, 5);
        txtEconomicCodeSearch.Margin = new Padding(3, 0, 3, 0);
        txtEconomicCodeSearch.Multiline = true;
        txtEconomicCodeSearch.Name = "txtEconomicCodeSearch";
        txtEconomicCodeSearch.Size = new Size(793, 36);
        txtEconomicCodeSearch.TabIndex = 272;
        // 
        // btnSearchEconomicCodeSearch
        // 
        btnSearchEconomicCodeSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchEconomicCodeSearch.BackColor = Color.Transparent;
        btnSearchEconomicCodeSearch.BackgroundImage = (Image)resources.GetObject("btnSearchEconomicCodeSearch.BackgroundImage");
        btnSearchEconomicCodeSearch.BackgroundImageLayout = ImageLayout.None;
        btnSearchEconomicCodeSearch.FlatAppearance.BorderSize = 0;
        btnSearchEconomicCodeSearch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchEconomicCodeSearch.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchEconomicCodeSearch.FlatStyle = FlatStyle.Flat;
        btnSearchEconomicCodeSearch.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchEconomicCodeSearch.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchEconomicCodeSearch.Location = new System.Drawing.Point(836, 4);
        btnSearchEconomicCodeSearch.Margin = new Padding(0);
        btnSearchEconomicCodeSearch.Name = "btnSearchEconomicCodeSearch";
        btnSearchEconomicCodeSearch.RightToLeft = RightToLeft.No;
        btnSearchEconomicCodeSearch.Size = new Size(128, 27);
        btnSearchEconomicCodeSearch.TabIndex = 271;
        btnSearchEconomicCodeSearch.TabStop = false;
        btnSearchEconomicCodeSearch.Text = "مشاهده شماره اقتصادی";
        btnSearchEconomicCodeSearch.TextAlign = ContentAlignment.MiddleRight;
        btnSearchEconomicCodeSearch.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSearchEconomicCodeSearch.UseVisualStyleBackColor = false;
        btnSearchEconomicCodeSearch.Click += btnSearchEconomicCodeSearch_Click;
        // 
        // grpTaxIdentityCode
        // 
        grpTaxIdentityCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        grpTaxIdentityCode.BackColor = Color.FromArgb(235, 242, 244);
        grpTaxIdentityCode.Controls.Add(txtTaxIdentityCode);
        grpTaxIdentityCode.Controls.Add(btnSearchTaxIdentityCode);
        grpTaxIdentityCode.Font = new Font(AppFonts.vazir, 9.2F);
        grpTaxIdentityCode.ForeColor = Color.FromArgb(26, 46, 53);
        grpTaxIdentityCode.Location = new System.Drawing.Point(24, 126);
        grpTaxIdentityCode.Name = "grpTaxIdentityCode";
        grpTaxIdentityCode.Size = new Size(969, 47);
        grpTaxIdentityCode.TabIndex = 273;
        // 
        // txtTaxIdentityCode
        // 
        txtTaxIdentityCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtTaxIdentityCode.BackColor = Color.FromArgb(255, 255, 255);
        txtTaxIdentityCode.BorderStyle = BorderStyle.None;
        txtTaxIdentityCode.Font = new Font(AppFonts.vazir, 9.2F);
        txtTaxIdentityCode.ForeColor = Color.FromArgb(26, 46, 53);
        txtTaxIdentityCode.Location = new System.Drawing.Point(40, 5);
        txtTaxIdentityCode.Margin = new Padding(3, 0, 3, 0);
        txtTaxIdentityCode.Multiline = true;
        txtTaxIdentityCode.Name = "txtTaxIdentityCode";
        txtTaxIdentityCode.Size = new Size(793, 36);
        txtTaxIdentityCode.TabIndex = 270;
        // 
        // btnSearchTaxIdentityCode
        // 
        btnSearchTaxIdentityCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSearchTaxIdentityCode.BackColor = Color.Transparent;
        btnSearchTaxIdentityCode.BackgroundImage = (Image)resources.GetObject("btnSearchTaxIdentityCode.BackgroundImage");
        btnSearchTaxIdentityCode.BackgroundImageLayout = ImageLayout.None;
        btnSearchTaxIdentityCode.FlatAppearance.BorderSize = 0;
        btnSearchTaxIdentityCode.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSearchTaxIdentityCode.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSearchTaxIdentityCode.FlatStyle = FlatStyle.Flat;
        btnSearchTaxIdentityCode.Font = new Font(AppFonts.vazir, 9.2F);
        btnSearchTaxIdentityCode.ForeColor = Color.FromArgb(26, 46, 53);
        btnSearchTaxIdentityCode.Location = new System.Drawing.Point(836, 5);
        btnSearchTaxIdentityCode.Margin = new Padding(0);
        btnSearchTaxIdentityCode.Name = "btnSearchTaxIdentityCode";
        btnSearchTaxIdentityCode.RightToLeft = RightToLeft.No;
        btnSearchTaxIdentityCode.Size = new Size(128, 27);
        btnSearchTaxIdentityCode.TabIndex = 269;
        btnSearchTaxIdentityCode.TabStop = false;
        btnSearchTaxIdentityCode.Text = "مشاهده شماره شناسایی";
        btnSearchTaxIdentityCode.TextAlign = ContentAlignment.MiddleRight;
        btnSearchTaxIdentityCode.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSearchTaxIdentityCode.UseVisualStyleBackColor = false;
        btnSearchTaxIdentityCode.Click += btnSearchTaxIdentityCode_Click;
        // 
        // txtAddressExport
        // 
        txtAddressExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtAddressExport.BackColor = Color.FromArgb(240, 245, 247);
        txtAddressExport.BorderStyle = BorderStyle.None;
        txtAddressExport.Enabled = false;
        txtAddressExport.Font = new Font(AppFonts.vazir, 9.2F);
        txtAddressExport.ForeColor = Color.FromArgb(74, 93, 102);
        txtAddressExport.Location = new System.Drawing.Point(807, 420);
        txtAddressExport.Margin = new Padding(3, 0, 3, 0);
        txtAddressExport.Name = "txtAddressExport";
        txtAddressExport.ReadOnly = true;
        txtAddressExport.Size = new Size(80, 22);
        txtAddressExport.TabIndex = 281;
        txtAddressExport.TabStop = false;
        // 
        // lblAddressExport
        // 
        lblAddressExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblAddressExport.AutoSize = true;
        lblAddressExport.BackColor = Color.Transparent;
        lblAddressExport.Font = new Font(AppFonts.vazir, 9.2F);
        lblAddressExport.ForeColor = Color.FromArgb(26, 46, 53);
        lblAddressExport.Location = new Point(895, 420);
        lblAddressExport.Margin = new Padding(4, 0, 4, 0);
        lblAddressExport.Name = "lblAddressExport";
        lblAddressExport.Size = new Size(74, 22);
        lblAddressExport.TabIndex = 282;
        lblAddressExport.Text = "";
        // 
        // txtAddress
        // 
        txtAddress.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtAddress.BackColor = Color.FromArgb(240, 245, 247);
        txtAddress.BorderStyle = BorderStyle.None;
        txtAddress.Font = new Font(AppFonts.vazir, 9.2F);
        txtAddress.ForeColor = Color.FromArgb(74, 93, 102);
        txtAddress.Location = new System.Drawing.Point(596, 327);
        txtAddress.Margin = new Padding(3, 0, 3, 0);
        txtAddress.Name = "txtAddress";
        txtAddress.ReadOnly = true;
        txtAddress.Size = new Size(291, 22);
        txtAddress.TabIndex = 88;
        // 
        // txtNameExport
        // 
        txtNameExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtNameExport.BackColor = Color.FromArgb(240, 245, 247);
        txtNameExport.BorderStyle = BorderStyle.None;
        txtNameExport.Font = new Font(AppFonts.vazir, 9.2F);
        txtNameExport.ForeColor = Color.FromArgb(74, 93, 102);
        txtNameExport.Location = new System.Drawing.Point(596, 297);
        txtNameExport.Margin = new Padding(3, 0, 3, 0);
        txtNameExport.Name = "txtNameExport";
        txtNameExport.ReadOnly = true;
        txtNameExport.Size = new Size(291, 22);
        txtNameExport.TabIndex = 87;
        // 
        // txtIdentificationCode
        // 
        txtIdentificationCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtIdentificationCode.BackColor = Color.FromArgb(240, 245, 247);
        txtIdentificationCode.BorderStyle = BorderStyle.None;
        txtIdentificationCode.Font = new Font(AppFonts.vazir, 9.2F);
        txtIdentificationCode.ForeColor = Color.FromArgb(74, 93, 102);
        txtIdentificationCode.Location = new System.Drawing.Point(807, 391);
        txtIdentificationCode.Margin = new Padding(3, 0, 3, 0);
        txtIdentificationCode.Name = "txtIdentificationCode";
        txtIdentificationCode.ReadOnly = true;
        txtIdentificationCode.Size = new Size(80, 22);
        txtIdentificationCode.TabIndex = 92;
        // 
        // lblAccountHolderExport
        // 
        lblAccountHolderExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblAccountHolderExport.AutoSize = true;
        lblAccountHolderExport.BackColor = Color.Transparent;
        lblAccountHolderExport.Font = new Font(AppFonts.vazir, 9.2F);
        lblAccountHolderExport.ForeColor = Color.FromArgb(26, 46, 53);
        lblAccountHolderExport.Location = new System.Drawing.Point(682, 391);
        lblAccountHolderExport.Name = "lblAccountHolderExport";
        lblAccountHolderExport.Size = new Size(86, 22);
        lblAccountHolderExport.TabIndex = 81;
        lblAccountHolderExport.Text = "صاحب حساب:";
        // 
        // txtAccountHolderExport
        // 
        txtAccountHolderExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtAccountHolderExport.BackColor = Color.FromArgb(240, 245, 247);
        txtAccountHolderExport.BorderStyle = BorderStyle.None;
        txtAccountHolderExport.Font = new Font(AppFonts.vazir, 9.2F);
        txtAccountHolderExport.ForeColor = Color.FromArgb(74, 93, 102);
        txtAccountHolderExport.Location = new System.Drawing.Point(596, 391);
        txtAccountHolderExport.Margin = new Padding(3, 0, 3, 0);
        txtAccountHolderExport.Name = "txtAccountHolderExport";
        txtAccountHolderExport.ReadOnly = true;
        txtAccountHolderExport.Size = new Size(80, 22);
        txtAccountHolderExport.TabIndex = 91;
        // 
        // label7
        // 
        label7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label7.AutoSize = true;
        label7.BackColor = Color.Transparent;
        label7.Font = new Font(AppFonts.vazir, 9.2F);
        label7.ForeColor = Color.FromArgb(26, 46, 53);
        label7.Location = new System.Drawing.Point(895, 391);
        label7.Name = "label7";
        label7.Size = new Size(89, 22);
        label7.TabIndex = 82;
        label7.Text = "کد شناسائی:";
        // 
        // txtPostBox
        // 
        txtPostBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtPostBox.BackColor = Color.FromArgb(240, 245, 247);
        txtPostBox.BorderStyle = BorderStyle.None;
        txtPostBox.Font = new Font(AppFonts.vazir, 9.2F);
        txtPostBox.ForeColor = Color.FromArgb(74, 93, 102);
        txtPostBox.Location = new System.Drawing.Point(807, 361);
        txtPostBox.Margin = new Padding(3, 0, 3, 0);
        txtPostBox.Name = "txtPostBox";
        txtPostBox.ReadOnly = true;
        txtPostBox.Size = new Size(80, 22);
        txtPostBox.TabIndex = 90;
        // 
        // label2
        // 
        label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label2.AutoSize = true;
        label2.BackColor = Color.Transparent;
        label2.Font = new Font(AppFonts.vazir, 9.2F);
        label2.ForeColor = Color.FromArgb(26, 46, 53);
        label2.Location = new System.Drawing.Point(682, 361);
        label2.Name = "label2";
        label2.Size = new Size(58, 22);
        label2.TabIndex = 83;
        label2.Text = "پست الکترونیکی:";
        // 
        // txtEmailExport
        // 
        txtEmailExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtEmailExport.BackColor = Color.FromArgb(240, 245, 247);
        txtEmailExport.BorderStyle = BorderStyle.None;
        txtEmailExport.Font = new Font(AppFonts.vazir, 9.2F);
        txtEmailExport.ForeColor = Color.FromArgb(74, 93, 102);
        txtEmailExport.Location = new System.Drawing.Point(596, 361);
        txtEmailExport.Margin = new Padding(3, 0, 3, 0);
        txtEmailExport.Name = "txtEmailExport";
        txtEmailExport.ReadOnly = true;
        txtEmailExport.Size = new Size(80, 22);
        txtEmailExport.TabIndex = 89;
        // 
        // label4
        // 
        label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label4.AutoSize = true;
        label4.BackColor = Color.Transparent;
        label4.Font = new Font(AppFonts.vazir, 9.2F);
        label4.ForeColor = Color.FromArgb(26, 46, 53);
        label4.Location = new System.Drawing.Point(895, 361);
        label4.Name = "label4";
        label4.Size = new Size(61, 22);
        label4.TabIndex = 84;
        label4.Text = "صندوق پستی:";
        // 
        // label5
        // 
        label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label5.AutoSize = true;
        label5.BackColor = Color.Transparent;
        label5.Font = new Font(AppFonts.vazir, 9.2F);
        label5.ForeColor = Color.FromArgb(26, 46, 53);
        label5.Location = new System.Drawing.Point(895, 327);
        label5.Name = "label5";
        label5.Size = new Size(94, 22);
        label5.TabIndex = 85;
        label5.Text = "کد پستی:";
        // 
        // label6
        // 
        label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label6.AutoSize = true;
        label6.BackColor = Color.Transparent;
        label6.Font = new Font(AppFonts.vazir, 9.2F);
        label6.ForeColor = Color.FromArgb(26, 46, 53);
        label6.Location = new System.Drawing.Point(895, 297);
        label6.Name = "label6";
        label6.Size = new Size(79, 22);
        label6.TabIndex = 86;
        label6.Text = "نشانی:";
        // 
        // TabAccountExportList
        // 
        TabAccountExportList.BackColor = Color.FromArgb(235, 242, 244);
        TabAccountExportList.Controls.Add(dgAccountExportList);
        TabAccountExportList.Font = new Font(AppFonts.vazir, 9.2F);
        TabAccountExportList.ForeColor = Color.FromArgb(26, 46, 53);
        TabAccountExportList.Location = new System.Drawing.Point(0, 32);
        TabAccountExportList.Name = "TabAccountExportList";
        TabAccountExportList.Padding = new Padding(3);
        TabAccountExportList.Size = new Size(1023, 474);
        TabAccountExportList.TabIndex = 5;
        TabAccountExportList.Text = "لیست امضا کنندگان حساب";
        // 
        // dgAccountExportList
        // 
        dgAccountExportList.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
        dgAccountExportList.BackgroundColor = Color.FromArgb(168, 203, 216);
        dgAccountExportList.BorderStyle = BorderStyle.None;
        dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle12.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle12.Font = new Font(AppFonts.vazir, 8.28F, FontStyle.Bold);
        dataGridViewCellStyle12.ForeColor = Color.Black;
        dataGridViewCellStyle12.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle12.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle12.WrapMode = DataGridViewTriState.True;
        dgAccountExportList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle12;
        dgAccountExportList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle13.BackColor = Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle13.Font = new Font(AppFonts.vazir, 9.2F);
        dataGridViewCellStyle13.ForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle13.SelectionBackColor = Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle13.SelectionForeColor = Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle13.WrapMode = DataGridViewTriState.False;
        dgAccountExportList.DefaultCellStyle = dataGridViewCellStyle13;
        dgAccountExportList.EnableHeadersVisualStyles = false;
        dgAccountExportList.Font = new Font(AppFonts.vazir, 9.2F);
        dgAccountExportList.Location = new System.Drawing.Point(6, 6);
        dgAccountExportList.Name = "dgAccountExportList";
        dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle14.BackColor = Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle14.Font = new Font(AppFonts.vazir, 9.5F);
        dataGridViewCellStyle14.ForeColor = Color.Black;
        dataGridViewCellStyle14.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle14.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle14.WrapMode = DataGridViewTriState.True;
        dgAccountExportList.RowHeadersDefaultCellStyle = dataGridViewCellStyle14;
        dgAccountExportList.RowHeadersWidth = 15;
        dgAccountExportList.Size = new Size(1003, 465);
        dgAccountExportList.TabIndex = 0;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font(AppFonts.vazir, 9.2F);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new System.Drawing.Point(10, 6);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(70, 27);
        btnCancel.TabIndex = 1;
        btnCancel.Text = "انصراف";
        btnCancel.UseVisualStyleBackColor = false;
        btnCancel.Click += btnCancel_Click;
        // 
        // btnOK
        // 
        btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnOK.BackColor = Color.FromArgb(168, 203, 216);
        btnOK.FlatAppearance.BorderSize = 0;
        btnOK.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnOK.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnOK.FlatStyle = FlatStyle.Flat;
        btnOK.Font = new Font(AppFonts.vazir, 9.2F);
        btnOK.ForeColor = Color.FromArgb(26, 46, 53);
        btnOK.Location = new System.Drawing.Point(86, 6);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(100, 27);
        btnOK.TabIndex = 0;
        btnOK.Text = "ثبت";
        btnOK.UseVisualStyleBackColor = false;
        btnOK.Click += btnOK_Click;
        // 
        // panel6
        // 
        panel6.BackColor = Color.FromArgb(235, 242, 244);
        panel6.Controls.Add(btnOK);
        panel6.Controls.Add(btnCancel);
        panel6.Dock = DockStyle.Bottom;
        panel6.Font = new Font(AppFonts.vazir, 9.2F);
        panel6.ForeColor = Color.FromArgb(26, 46, 53);
        panel6.Location = new System.Drawing.Point(0, 537);
        panel6.Name = "panel6";
        panel6.Size = new Size(1023, 43);
        panel6.TabIndex = 2;
        // 
        // FrmPerson
        // 
        AcceptButton = btnOK;
        AutoScaleDimensions = new SizeF(96F, 96F);
        ClientSize = new Size(1023, 580);
        Controls.Add(TabMain);
        Controls.Add(panel6);
        Controls.Add(TbrLetters);
        Font = new Font(AppFonts.vazir, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        MinimumFormSize = new Size(1039, 619);
        MinimumSize = new Size(1039, 619);
        Name = "FrmPerson";
        TabMain.ResumeLayout(false);
        TabPersonInfo.ResumeLayout(false);
        TabPersonInfo.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)pbLogo).EndInit();
        TabPersonList.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dgPersons).EndInit();
        TabTotals.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dataGridViewTotals1).EndInit();
        TabSearch.ResumeLayout(false);
        TabSearch.PerformLayout();
        grbSearch.ResumeLayout(false);
        grbSearch.PerformLayout();
        pnlNationalCode.ResumeLayout(false);
        pnlEconomicCode.ResumeLayout(false);
        grpTaxIdentityCode.ResumeLayout(false);
        TabAccountExportList.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dgAccountExportList).EndInit();
        panel6.ResumeLayout(false);
        ResumeLayout(false);
    }
}
