using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.chk.CheckPay;

public partial class FrmCheckPay : BaseForm
{
    /// <summary>
    /// Creates every control of the form, sets its properties and wires its handlers. The Load
    /// handler FrmCheckPay_Load attached near the end is raised later, when the form is first shown.
    /// </summary>
    private void InitializeComponent()
    {
        // Components that are not controls, such as the tooltip created below, are registered with
        // this container so they are disposed with it. Controls are disposed through their
        // parents' Controls collections instead.
        components = new Container();
        // Reads the resources embedded for FrmCheckPay. Only the three small image buttons on the
        // first tab take their images from here; the other images come from the project-wide
        // resources.
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmCheckPay));
        // These three styles are filled in further down and then assigned to the grid as its
        // column header, cell and row header defaults.
        DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
        toolbarTop = new BaseToolbar();
        CTC = new CustomTabControl();
        TBP1 = new TabPage();
        txtDocNo = new TextBox();
        lblDocNo = new Label();
        btndrd = new Button();
        BTNSayyad = new Button();
        BTNDEL = new Button();
        btnSelectCheckPageNo = new Button();
        txtCheckPageNo = new TextBox();
        txtFloatAccountId = new TextBox();
        txtFloatAccountName = new TextBox();
        btnPrevPage = new Button();
        txtDueDate = new MaskedTextBox();
        txtbank = new TextBox();
        txtBankName = new TextBox();
        txtAmount = new TextBox();
        label2 = new Label();
        BTNREM = new Button();
        txtDescription = new TextBox();
        txtDocReason = new TextBox();
        button2 = new Button();
        txtSayyadNumber = new TextBox();
        BTNADD = new Button();
        btnSelectCheckBook = new Button();
        TXTDocDate = new MaskedTextBox();
        txtCheckBookNo = new TextBox();
        button1 = new Button();
        label1 = new Label();
        btnSelectBankAccount = new Button();
        btnSelectFloatAccountName = new Button();
        TBP2 = new TabPage();
        GVD = new DataGridViewTotals();
        TBP3 = new TabPage();
        txtDepositId = new TextBox();
        lblDepositId = new Label();
        txtSourceDoc = new TextBox();
        txtSourceModule = new TextBox();
        txtSourceId = new TextBox();
        lblSourceId = new Label();
        txtBranchId = new TextBox();
        lblBranchId = new Label();
        txtCompanyId = new TextBox();
        label3 = new Label();
        txtiBanCode = new TextBox();
        lblBanCode = new Label();
        lblSourceDoc = new Label();
        lblSourceModule = new Label();
        BTNEdit = new Button();
        btnNext = new Button();
        // Passing the container ties the tooltip's lifetime to it.
        tooltip = new ToolTip(components);
        BTNpay = new Button();
        panel1 = new Panel();
        // Layout is suspended on every container before its children and properties are set, so
        // the many position and size changes below do not each start a layout pass. Every Suspend
        // needs its matching Resume at the end; while the count stays raised, that container does
        // not lay out its children.
        CTC.SuspendLayout();
        TBP1.SuspendLayout();
        TBP2.SuspendLayout();
        ((ISupportInitialize)GVD).BeginInit();
        // The grid's BeginInit just above holds back its initialization until the matching EndInit
        // near the end, so its style and size settings are applied as one batch.
        TBP3.SuspendLayout();
        panel1.SuspendLayout();
        SuspendLayout();
        // 
        // toolbarTop
        // 
        toolbarTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        toolbarTop.BackColor = Color.FromArgb(235, 242, 244);
        // Docked to the top with height 26. The tab control below starts at y 26 and the bottom
        // panel is 40 high, so 26 + 395 + 40 gives the 461-pixel client height.
        toolbarTop.Dock = DockStyle.Top;
        toolbarTop.Font = new Font(ela.jfo.aq(), 9.2f);
        toolbarTop.ForeColor = Color.FromArgb(26, 46, 53);
        toolbarTop.Location = new Point(0, 0);
        toolbarTop.Margin = new Padding(0);
        toolbarTop.MinimumSize = new Size(700, 24);
        toolbarTop.Name = ela.jfo.YO();
        toolbarTop.RightToLeft = RightToLeft.Yes;
        toolbarTop.Size = new Size(800, 26);
        toolbarTop.TabIndex = 0;
        // 
        // CTC
        // 
        CTC.Controls.Add(TBP1);
        CTC.Controls.Add(TBP2);
        CTC.Controls.Add(TBP3);
        CTC.Dock = DockStyle.Fill;
        // The tab headers are painted in code instead of by the system. With Fixed size mode every
        // header is 80 by 32 whatever its text.
        CTC.DrawMode = TabDrawMode.OwnerDrawFixed;
        CTC.Font = new Font(ela.jfo.aq(), 9.2f);
        CTC.ForeColor = Color.FromArgb(26, 46, 53);
        // The 32-pixel header height is why every page is placed at y 32 and is 363 high: 395
        // minus 32.
        CTC.ItemSize = new Size(80, 32);
        CTC.Location = new Point(0, 26);
        CTC.Margin = new Padding(41, 18, 41, 18);
        CTC.MaxTabWidth = 160;
        CTC.Name = ela.jfo.vY();
        CTC.Padding = new Point(0);
        // RightToLeftLayout mirrors the tab strip and page contents only when RightToLeft resolves
        // to Yes. It is not set on this control, so the value comes from the parent.
        CTC.RightToLeftLayout = true;
        // Must follow the Controls.Add calls above; index 0 is the first page added.
        CTC.SelectedIndex = 0;
        CTC.Size = new Size(800, 395);
        CTC.SizeMode = TabSizeMode.Fixed;
        CTC.TabIndex = 0;
        // 
        // TBP1
        // 
        TBP1.BackColor = Color.FromArgb(235, 242, 244);
        // Controls.Add order sets z-order only. Keyboard order on this page is decided by the
        // TabIndex values below.
        TBP1.Controls.Add(txtDocNo);
        TBP1.Controls.Add(lblDocNo);
        TBP1.Controls.Add(btndrd);
        TBP1.Controls.Add(BTNSayyad);
        TBP1.Controls.Add(BTNDEL);
        TBP1.Controls.Add(btnSelectCheckPageNo);
        TBP1.Controls.Add(txtCheckPageNo);
        TBP1.Controls.Add(txtFloatAccountId);
        TBP1.Controls.Add(txtFloatAccountName);
        TBP1.Controls.Add(btnPrevPage);
        TBP1.Controls.Add(txtDueDate);
        TBP1.Controls.Add(txtbank);
        TBP1.Controls.Add(txtBankName);
        TBP1.Controls.Add(txtAmount);
        TBP1.Controls.Add(label2);
        TBP1.Controls.Add(BTNREM);
        TBP1.Controls.Add(txtDescription);
        TBP1.Controls.Add(txtDocReason);
        TBP1.Controls.Add(button2);
        TBP1.Controls.Add(txtSayyadNumber);
        TBP1.Controls.Add(BTNADD);
        TBP1.Controls.Add(btnSelectCheckBook);
        TBP1.Controls.Add(TXTDocDate);
        TBP1.Controls.Add(txtCheckBookNo);
        TBP1.Controls.Add(button1);
        TBP1.Controls.Add(label1);
        TBP1.Controls.Add(btnSelectBankAccount);
        TBP1.Controls.Add(btnSelectFloatAccountName);
        TBP1.Font = new Font(ela.jfo.aq(), 9.2f);
        TBP1.ForeColor = Color.FromArgb(26, 46, 53);
        TBP1.Location = new Point(0, 32);
        TBP1.Name = ela.jfo.aIr();
        TBP1.Padding = new Padding(3);
        TBP1.Size = new Size(800, 363);
        TBP1.TabIndex = 0;
        TBP1.Text = ela.jfo.BMn();
        // 
        // txtDocNo
        // 
        txtDocNo.BackColor = Color.FromArgb(255, 255, 255);
        txtDocNo.BorderStyle = BorderStyle.None;
        txtDocNo.Font = new Font(ela.jfo.aq(), 9.2f);
        txtDocNo.ForeColor = Color.FromArgb(26, 46, 53);
        txtDocNo.Location = new Point(28, 47);
        txtDocNo.Margin = new Padding(3, 0, 3, 0);
        txtDocNo.Name = ela.jfo.aid();
        txtDocNo.Size = new Size(88, 22);
        txtDocNo.TabIndex = 17;
        txtDocNo.TextAlign = HorizontalAlignment.Center;
        // 
        // lblDocNo
        // 
        lblDocNo.AutoSize = true;
        lblDocNo.BackColor = Color.Transparent;
        lblDocNo.Font = new Font(ela.jfo.aq(), 9.2f);
        lblDocNo.ForeColor = Color.FromArgb(26, 46, 53);
        lblDocNo.Location = new Point(119, 50);
        lblDocNo.Margin = new Padding(4, 0, 4, 0);
        lblDocNo.Name = ela.jfo.rq();
        lblDocNo.RightToLeft = RightToLeft.Yes;
        lblDocNo.Size = new Size(63, 22);
        lblDocNo.TabIndex = 16;
        lblDocNo.Text = ela.jfo.BLH();
        // 
        // btndrd
        // 
        btndrd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btndrd.BackColor = Color.Transparent;
        btndrd.BackgroundImage = Properties.Resources.Wizard24x24;
        btndrd.BackgroundImageLayout = ImageLayout.None;
        btndrd.FlatAppearance.BorderSize = 0;
        btndrd.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btndrd.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btndrd.FlatStyle = FlatStyle.Flat;
        btndrd.Font = new Font(ela.jfo.aq(), 9.2f);
        btndrd.ForeColor = Color.FromArgb(26, 46, 53);
        btndrd.Location = new Point(661, 264);
        btndrd.Name = ela.jfo.ajb();
        btndrd.RightToLeft = RightToLeft.No;
        btndrd.Size = new Size(94, 27);
        btndrd.TabIndex = 12;
        // The right-column action buttons all have TabStop off, so Tab moves between the input
        // fields and skips them. Their TabIndex values sit among the fields' values and matter
        // only if TabStop is turned back on.
        btndrd.TabStop = false;
        btndrd.Text = ela.jfo.vk();
        btndrd.TextAlign = ContentAlignment.MiddleRight;
        btndrd.TextImageRelation = TextImageRelation.TextBeforeImage;
        btndrd.UseVisualStyleBackColor = false;
        btndrd.Click += DoNothing;
        // 
        // BTNSayyad
        // 
        BTNSayyad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BTNSayyad.BackColor = Color.Transparent;
        BTNSayyad.BackgroundImage = Properties.Resources.Wizard24x24;
        BTNSayyad.BackgroundImageLayout = ImageLayout.None;
        BTNSayyad.FlatAppearance.BorderSize = 0;
        BTNSayyad.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BTNSayyad.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BTNSayyad.FlatStyle = FlatStyle.Flat;
        BTNSayyad.Font = new Font(ela.jfo.aq(), 9.2f);
        BTNSayyad.ForeColor = Color.FromArgb(26, 46, 53);
        BTNSayyad.Location = new Point(661, 232);
        BTNSayyad.Name = ela.jfo.BMO();
        BTNSayyad.RightToLeft = RightToLeft.No;
        BTNSayyad.Size = new Size(73, 27);
        BTNSayyad.TabIndex = 10;
        BTNSayyad.TabStop = false;
        BTNSayyad.Text = ela.jfo.aPw();
        BTNSayyad.TextAlign = ContentAlignment.MiddleRight;
        BTNSayyad.TextImageRelation = TextImageRelation.TextBeforeImage;
        BTNSayyad.UseVisualStyleBackColor = false;
        BTNSayyad.Click += DoNothing;
        // 
        // BTNDEL
        // 
        BTNDEL.BackColor = Color.Transparent;
        BTNDEL.FlatAppearance.BorderSize = 0;
        BTNDEL.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BTNDEL.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BTNDEL.FlatStyle = FlatStyle.Flat;
        BTNDEL.Font = new Font(ela.jfo.aq(), 9.2f);
        BTNDEL.ForeColor = Color.FromArgb(26, 46, 53);
        // The key must name an image entry in this form's resources. An entry of another type
        // makes the cast throw, and a missing key leaves the button without an image.
        BTNDEL.Image = (Image)resources.GetObject(ela.jfo.BMo());
        BTNDEL.Location = new Point(214, 72);
        BTNDEL.Name = ela.jfo.BMP();
        BTNDEL.Size = new Size(24, 27);
        BTNDEL.TabIndex = 313;
        BTNDEL.TabStop = false;
        BTNDEL.UseVisualStyleBackColor = false;
        BTNDEL.Click += BtnClearBook_Click;
        // 
        // btnSelectCheckPageNo
        // 
        btnSelectCheckPageNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelectCheckPageNo.BackColor = Color.Transparent;
        btnSelectCheckPageNo.BackgroundImage = Properties.Resources.Wizard24x24;
        btnSelectCheckPageNo.BackgroundImageLayout = ImageLayout.None;
        btnSelectCheckPageNo.FlatAppearance.BorderSize = 0;
        btnSelectCheckPageNo.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSelectCheckPageNo.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSelectCheckPageNo.FlatStyle = FlatStyle.Flat;
        btnSelectCheckPageNo.Font = new Font(ela.jfo.aq(), 9.2f);
        btnSelectCheckPageNo.ForeColor = Color.FromArgb(26, 46, 53);
        btnSelectCheckPageNo.Location = new Point(661, 105);
        btnSelectCheckPageNo.Name = ela.jfo.BMp();
        btnSelectCheckPageNo.RightToLeft = RightToLeft.No;
        btnSelectCheckPageNo.Size = new Size(105, 27);
        btnSelectCheckPageNo.TabIndex = 5;
        btnSelectCheckPageNo.TabStop = false;
        btnSelectCheckPageNo.Text = ela.jfo.BMQ();
        btnSelectCheckPageNo.TextAlign = ContentAlignment.MiddleRight;
        btnSelectCheckPageNo.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSelectCheckPageNo.UseVisualStyleBackColor = false;
        btnSelectCheckPageNo.Click += BtnSelectCheckPage_Click;
        // 
        // txtCheckPageNo
        // 
        txtCheckPageNo.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        // Read-only fields use this pale background with the muted text colour (74, 93, 102),
        // while editable fields are white with (26, 46, 53). Every read-only box on the form keeps
        // this pairing.
        txtCheckPageNo.BackColor = Color.FromArgb(240, 245, 247);
        txtCheckPageNo.BorderStyle = BorderStyle.None;
        txtCheckPageNo.Font = new Font(ela.jfo.aq(), 9.2f);
        txtCheckPageNo.ForeColor = Color.FromArgb(74, 93, 102);
        // Its right edge is 243 + 411 = 654. The other first-tab inputs in the right column end on
        // the same edge, leaving 7 pixels before the button column at x 661.
        txtCheckPageNo.Location = new Point(243, 107);
        txtCheckPageNo.Margin = new Padding(2, 0, 2, 0);
        txtCheckPageNo.Name = ela.jfo.BMq();
        // Read-only boxes carry TabIndex values from 291 to 313, after the editable fields
        // numbered 0 to 17. They keep TabStop, so Tab still visits them after the inputs.
        txtCheckPageNo.ReadOnly = true;
        txtCheckPageNo.RightToLeft = RightToLeft.No;
        txtCheckPageNo.Size = new Size(411, 22);
        txtCheckPageNo.TabIndex = 312;
        txtCheckPageNo.TextAlign = HorizontalAlignment.Right;
        // This is the only tooltip set on the form.
        tooltip.SetToolTip(txtCheckPageNo, ela.jfo.BMR());
        // 
        // txtFloatAccountId
        // 
        txtFloatAccountId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtFloatAccountId.BackColor = Color.FromArgb(255, 255, 255);
        txtFloatAccountId.BorderStyle = BorderStyle.None;
        txtFloatAccountId.Font = new Font(ela.jfo.aq(), 9.2f);
        txtFloatAccountId.ForeColor = Color.FromArgb(26, 46, 53);
        txtFloatAccountId.Location = new Point(566, 201);
        txtFloatAccountId.Margin = new Padding(2, 0, 2, 0);
        // MaxLength limits only what the user types or pastes. Text assigned from code is not cut
        // to 11 characters.
        txtFloatAccountId.MaxLength = 11;
        txtFloatAccountId.Name = ela.jfo.ajd();
        txtFloatAccountId.RightToLeft = RightToLeft.No;
        txtFloatAccountId.Size = new Size(88, 22);
        txtFloatAccountId.TabIndex = 9;
        txtFloatAccountId.TextAlign = HorizontalAlignment.Center;
        // Leave is raised when focus moves to another control. For a button clicked with the mouse
        // this happens before that button's Click, so handler e has run by then.
        txtFloatAccountId.Leave += DoNothing;
        // 
        // txtFloatAccountName
        // 
        txtFloatAccountName.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        txtFloatAccountName.BackColor = Color.FromArgb(240, 245, 247);
        txtFloatAccountName.BorderStyle = BorderStyle.None;
        txtFloatAccountName.Font = new Font(ela.jfo.aq(), 9.2f);
        txtFloatAccountName.ForeColor = Color.FromArgb(74, 93, 102);
        txtFloatAccountName.Location = new Point(58, 201);
        txtFloatAccountName.Margin = new Padding(2, 0, 2, 0);
        txtFloatAccountName.Name = ela.jfo.ajE();
        txtFloatAccountName.ReadOnly = true;
        txtFloatAccountName.Size = new Size(504, 22);
        txtFloatAccountName.TabIndex = 310;
        // 
        // btnPrevPage
        // 
        btnPrevPage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnPrevPage.BackColor = Color.Transparent;
        btnPrevPage.BackgroundImage = Properties.Resources.Calendar24x24;
        btnPrevPage.BackgroundImageLayout = ImageLayout.None;
        btnPrevPage.FlatAppearance.BorderSize = 0;
        btnPrevPage.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnPrevPage.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnPrevPage.FlatStyle = FlatStyle.Flat;
        btnPrevPage.Font = new Font(ela.jfo.aq(), 9.2f);
        btnPrevPage.ForeColor = Color.FromArgb(26, 46, 53);
        btnPrevPage.Location = new Point(661, 12);
        btnPrevPage.Name = ela.jfo.BMr();
        btnPrevPage.RightToLeft = RightToLeft.No;
        btnPrevPage.Size = new Size(94, 27);
        btnPrevPage.TabIndex = 0;
        btnPrevPage.Text = ela.jfo.aug();
        btnPrevPage.TextAlign = ContentAlignment.MiddleRight;
        btnPrevPage.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnPrevPage.UseVisualStyleBackColor = false;
        btnPrevPage.Click += txtDueDate_DoubleClick;
        // 
        // txtDueDate
        // 
        txtDueDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtDueDate.BackColor = Color.FromArgb(255, 255, 255);
        txtDueDate.BorderStyle = BorderStyle.None;
        txtDueDate.Font = new Font(ela.jfo.aq(), 9.2f);
        txtDueDate.ForeColor = Color.FromArgb(26, 46, 53);
        txtDueDate.Location = new Point(565, 13);
        // Both masked fields get the same mask, so their Text values share one layout.
        txtDueDate.Mask = ela.jfo.ll();
        txtDueDate.Name = ela.jfo.BMS();
        txtDueDate.RightToLeft = RightToLeft.No;
        txtDueDate.Size = new Size(88, 22);
        txtDueDate.TabIndex = 1;
        // With TabStop off, Tab skips this field; focus reaches it only by mouse or from code.
        txtDueDate.TabStop = false;
        txtDueDate.TextAlign = HorizontalAlignment.Center;
        // Text includes prompt characters and literals, so an unfilled field does not read as an
        // empty string. A plain empty-string check on its Text cannot tell whether anything was
        // entered.
        txtDueDate.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
        // 
        // txtbank
        // 
        txtbank.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtbank.BackColor = Color.FromArgb(240, 245, 247);
        txtbank.BorderStyle = BorderStyle.None;
        txtbank.Font = new Font(ela.jfo.aq(), 9.2f);
        txtbank.ForeColor = Color.FromArgb(74, 93, 102);
        txtbank.Location = new Point(510, 44);
        txtbank.Margin = new Padding(2, 0, 2, 0);
        // The box is read-only, so this limit never constrains user input, and values set from
        // code are not truncated. A read-only box can still take focus, so its Leave handler can
        // run.
        txtbank.MaxLength = 11;
        txtbank.Name = ela.jfo.BMs();
        txtbank.ReadOnly = true;
        txtbank.RightToLeft = RightToLeft.No;
        txtbank.Size = new Size(144, 22);
        txtbank.TabIndex = 3;
        txtbank.TextAlign = HorizontalAlignment.Center;
        txtbank.Leave += DoNothing;
        // 
        // txtBankName
        // 
        txtBankName.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        txtBankName.BackColor = Color.FromArgb(240, 245, 247);
        txtBankName.BorderStyle = BorderStyle.None;
        txtBankName.Font = new Font(ela.jfo.aq(), 9.2f);
        txtBankName.ForeColor = Color.FromArgb(74, 93, 102);
        txtBankName.Location = new Point(243, 44);
        txtBankName.Margin = new Padding(2, 0, 2, 0);
        txtBankName.Name = ela.jfo.BMT();
        txtBankName.ReadOnly = true;
        txtBankName.Size = new Size(263, 22);
        txtBankName.TabIndex = 306;
        // 
        // txtAmount
        // 
        txtAmount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtAmount.BackColor = Color.FromArgb(255, 255, 255);
        txtAmount.BorderStyle = BorderStyle.None;
        txtAmount.Font = new Font(ela.jfo.aq(), 9.2f);
        txtAmount.ForeColor = Color.FromArgb(26, 46, 53);
        txtAmount.Location = new Point(366, 138);
        txtAmount.Margin = new Padding(2, 0, 2, 0);
        txtAmount.Name = ela.jfo.BMt();
        txtAmount.RightToLeft = RightToLeft.No;
        txtAmount.Size = new Size(288, 22);
        txtAmount.TabIndex = 6;
        txtAmount.TextAlign = HorizontalAlignment.Right;
        // 
        // label2
        // 
        label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label2.AutoSize = true;
        label2.BackColor = Color.Transparent;
        label2.Font = new Font(ela.jfo.aq(), 9.2f);
        label2.ForeColor = Color.FromArgb(26, 46, 53);
        label2.Location = new Point(661, 172);
        label2.Margin = new Padding(3);
        label2.Name = ela.jfo.aUk();
        label2.Size = new Size(85, 22);
        label2.TabIndex = 297;
        label2.Text = ela.jfo.BMU();
        // 
        // BTNREM
        // 
        BTNREM.BackColor = Color.Transparent;
        BTNREM.FlatAppearance.BorderSize = 0;
        BTNREM.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BTNREM.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BTNREM.FlatStyle = FlatStyle.Flat;
        BTNREM.Font = new Font(ela.jfo.aq(), 9.2f);
        BTNREM.ForeColor = Color.FromArgb(26, 46, 53);
        BTNREM.Image = (Image)resources.GetObject(ela.jfo.BMu());
        BTNREM.Location = new Point(214, 103);
        BTNREM.Name = ela.jfo.BMV();
        BTNREM.Size = new Size(24, 27);
        BTNREM.TabIndex = 305;
        BTNREM.TabStop = false;
        BTNREM.UseVisualStyleBackColor = false;
        BTNREM.Click += BtnClearPageNo_Click;
        // 
        // txtDescription
        // 
        txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;
        txtDescription.BackColor = Color.FromArgb(255, 255, 255);
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font(ela.jfo.aq(), 9.2f);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(28, 264);
        // AcceptsReturn is left false, so Enter in this multiline box presses the form's accept
        // button instead of starting a new line. Ctrl+Enter inserts the line break.
        txtDescription.Multiline = true;
        txtDescription.Name = ela.jfo.aar();
        txtDescription.ScrollBars = ScrollBars.Vertical;
        txtDescription.Size = new Size(625, 92);
        txtDescription.TabIndex = 13;
        // 
        // txtDocReason
        // 
        txtDocReason.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        txtDocReason.BackColor = Color.FromArgb(255, 255, 255);
        txtDocReason.BorderStyle = BorderStyle.None;
        txtDocReason.Font = new Font(ela.jfo.aq(), 9.2f);
        txtDocReason.ForeColor = Color.FromArgb(26, 46, 53);
        txtDocReason.Location = new Point(28, 234);
        txtDocReason.Margin = new Padding(2, 0, 2, 0);
        txtDocReason.Name = ela.jfo.BMv();
        txtDocReason.Size = new Size(625, 22);
        txtDocReason.TabIndex = 11;
        // 
        // button2
        // 
        button2.BackColor = Color.Transparent;
        button2.FlatAppearance.BorderSize = 0;
        button2.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        button2.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        button2.FlatStyle = FlatStyle.Flat;
        button2.Font = new Font(ela.jfo.aq(), 9.2f);
        button2.ForeColor = Color.FromArgb(26, 46, 53);
        button2.Image = (Image)resources.GetObject(ela.jfo.BMW());
        button2.Location = new Point(215, 43);
        button2.Name = ela.jfo.BMw();
        button2.Size = new Size(24, 27);
        button2.TabIndex = 301;
        button2.TabStop = false;
        button2.UseVisualStyleBackColor = false;
        button2.Click += BtnClearBankAccount_Click;
        // 
        // txtSayyadNumber
        // 
        txtSayyadNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtSayyadNumber.BackColor = Color.FromArgb(255, 255, 255);
        txtSayyadNumber.BorderStyle = BorderStyle.None;
        txtSayyadNumber.Font = new Font(ela.jfo.aq(), 9.2f);
        txtSayyadNumber.ForeColor = Color.FromArgb(26, 46, 53);
        txtSayyadNumber.Location = new Point(366, 169);
        txtSayyadNumber.Margin = new Padding(2, 0, 2, 0);
        // Caps typed or pasted input at 19 characters; text set from code is not shortened.
        txtSayyadNumber.MaxLength = 19;
        txtSayyadNumber.Name = ela.jfo.BMX();
        txtSayyadNumber.RightToLeft = RightToLeft.No;
        txtSayyadNumber.Size = new Size(288, 22);
        txtSayyadNumber.TabIndex = 7;
        txtSayyadNumber.TextAlign = HorizontalAlignment.Right;
        // 
        // BTNADD
        // 
        BTNADD.BackColor = Color.Transparent;
        BTNADD.BackgroundImage = Properties.Resources.Calendar24x24;
        BTNADD.BackgroundImageLayout = ImageLayout.None;
        BTNADD.FlatAppearance.BorderSize = 0;
        BTNADD.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BTNADD.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BTNADD.FlatStyle = FlatStyle.Flat;
        BTNADD.Font = new Font(ela.jfo.aq(), 9.2f);
        BTNADD.ForeColor = Color.FromArgb(26, 46, 53);
        // BTNADD and TXTDocDate sit at the far left with the default top-left anchor. They stay put when the
        // form widens while the right-hand column moves away from them.
        BTNADD.Location = new Point(117, 12);
        BTNADD.Name = ela.jfo.BMx();
        BTNADD.RightToLeft = RightToLeft.No;
        BTNADD.Size = new Size(94, 27);
        BTNADD.TabIndex = 14;
        BTNADD.Text = ela.jfo.BCJ();
        BTNADD.TextAlign = ContentAlignment.MiddleRight;
        BTNADD.TextImageRelation = TextImageRelation.TextBeforeImage;
        BTNADD.UseVisualStyleBackColor = false;
        BTNADD.Click += Txtiban_DoubleClick;
        // 
        // btnSelectCheckBook
        // 
        btnSelectCheckBook.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelectCheckBook.BackColor = Color.Transparent;
        btnSelectCheckBook.BackgroundImage = Properties.Resources.Wizard24x24;
        btnSelectCheckBook.BackgroundImageLayout = ImageLayout.None;
        btnSelectCheckBook.FlatAppearance.BorderSize = 0;
        btnSelectCheckBook.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSelectCheckBook.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSelectCheckBook.FlatStyle = FlatStyle.Flat;
        btnSelectCheckBook.Font = new Font(ela.jfo.aq(), 9.2f);
        btnSelectCheckBook.ForeColor = Color.FromArgb(26, 46, 53);
        btnSelectCheckBook.Location = new Point(661, 74);
        btnSelectCheckBook.Name = ela.jfo.BMY();
        btnSelectCheckBook.RightToLeft = RightToLeft.No;
        btnSelectCheckBook.Size = new Size(98, 27);
        btnSelectCheckBook.TabIndex = 4;
        btnSelectCheckBook.TabStop = false;
        btnSelectCheckBook.Text = ela.jfo.BMy();
        btnSelectCheckBook.TextAlign = ContentAlignment.MiddleRight;
        btnSelectCheckBook.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSelectCheckBook.UseVisualStyleBackColor = false;
        btnSelectCheckBook.Click += BtnSelectCheckBook_Click;
        // 
        // TXTDocDate
        // 
        TXTDocDate.BackColor = Color.FromArgb(255, 255, 255);
        TXTDocDate.BorderStyle = BorderStyle.None;
        TXTDocDate.Font = new Font(ela.jfo.aq(), 9.2f);
        TXTDocDate.ForeColor = Color.FromArgb(26, 46, 53);
        TXTDocDate.Location = new Point(28, 13);
        TXTDocDate.Mask = ela.jfo.ll();
        TXTDocDate.Name = ela.jfo.BMZ();
        TXTDocDate.RightToLeft = RightToLeft.No;
        TXTDocDate.Size = new Size(88, 22);
        TXTDocDate.TabIndex = 15;
        TXTDocDate.TabStop = false;
        TXTDocDate.TextAlign = HorizontalAlignment.Center;
        TXTDocDate.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
        // 
        // txtCheckBookNo
        // 
        txtCheckBookNo.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        txtCheckBookNo.BackColor = Color.FromArgb(240, 245, 247);
        txtCheckBookNo.BorderStyle = BorderStyle.None;
        txtCheckBookNo.Font = new Font(ela.jfo.aq(), 9.2f);
        txtCheckBookNo.ForeColor = Color.FromArgb(74, 93, 102);
        txtCheckBookNo.Location = new Point(243, 76);
        txtCheckBookNo.Margin = new Padding(2, 0, 2, 0);
        txtCheckBookNo.Name = ela.jfo.BMz();
        txtCheckBookNo.ReadOnly = true;
        txtCheckBookNo.RightToLeft = RightToLeft.No;
        txtCheckBookNo.Size = new Size(411, 22);
        txtCheckBookNo.TabIndex = 291;
        txtCheckBookNo.TextAlign = HorizontalAlignment.Right;
        // 
        // button1
        // 
        button1.BackColor = Color.Transparent;
        button1.FlatAppearance.BorderSize = 0;
        button1.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        button1.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        button1.FlatStyle = FlatStyle.Flat;
        button1.Font = new Font(ela.jfo.aq(), 9.2f);
        button1.ForeColor = Color.FromArgb(26, 46, 53);
        button1.Image = Properties.Resources.Cancel16x16;
        button1.Location = new Point(28, 201);
        button1.Name = ela.jfo.BmA();
        button1.Size = new Size(24, 27);
        button1.TabIndex = 296;
        button1.TabStop = false;
        button1.UseVisualStyleBackColor = false;
        button1.Click += BtnClearAccountName_Click;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label1.AutoSize = true;
        label1.BackColor = Color.Transparent;
        label1.Font = new Font(ela.jfo.aq(), 9.2f);
        label1.ForeColor = Color.FromArgb(26, 46, 53);
        label1.Location = new Point(661, 141);
        label1.Margin = new Padding(3);
        label1.Name = ela.jfo.aje();
        label1.Size = new Size(62, 22);
        label1.TabIndex = 304;
        label1.Text = ela.jfo.Bma();
        // 
        // btnSelectBankAccount
        // 
        btnSelectBankAccount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelectBankAccount.BackColor = Color.Transparent;
        btnSelectBankAccount.BackgroundImage = Properties.Resources.Wizard24x24;
        btnSelectBankAccount.BackgroundImageLayout = ImageLayout.None;
        btnSelectBankAccount.FlatAppearance.BorderSize = 0;
        btnSelectBankAccount.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSelectBankAccount.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSelectBankAccount.FlatStyle = FlatStyle.Flat;
        btnSelectBankAccount.Font = new Font(ela.jfo.aq(), 9.2f);
        btnSelectBankAccount.ForeColor = Color.FromArgb(26, 46, 53);
        btnSelectBankAccount.Location = new Point(661, 42);
        btnSelectBankAccount.Name = ela.jfo.BmB();
        btnSelectBankAccount.RightToLeft = RightToLeft.No;
        btnSelectBankAccount.Size = new Size(116, 27);
        btnSelectBankAccount.TabIndex = 2;
        btnSelectBankAccount.TabStop = false;
        btnSelectBankAccount.Text = ela.jfo.aPb();
        btnSelectBankAccount.TextAlign = ContentAlignment.MiddleRight;
        btnSelectBankAccount.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSelectBankAccount.UseVisualStyleBackColor = false;
        btnSelectBankAccount.Click += BtnSelectBankAccount_Click;
        // 
        // btnSelectFloatAccountName
        // 
        btnSelectFloatAccountName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelectFloatAccountName.BackColor = Color.Transparent;
        btnSelectFloatAccountName.BackgroundImage = Properties.Resources.Wizard24x24;
        btnSelectFloatAccountName.BackgroundImageLayout = ImageLayout.None;
        btnSelectFloatAccountName.FlatAppearance.BorderSize = 0;
        btnSelectFloatAccountName.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSelectFloatAccountName.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSelectFloatAccountName.FlatStyle = FlatStyle.Flat;
        btnSelectFloatAccountName.Font = new Font(ela.jfo.aq(), 9.2f);
        btnSelectFloatAccountName.ForeColor = Color.FromArgb(26, 46, 53);
        btnSelectFloatAccountName.Location = new Point(661, 199);
        btnSelectFloatAccountName.Name = ela.jfo.Mb();
        btnSelectFloatAccountName.RightToLeft = RightToLeft.No;
        btnSelectFloatAccountName.Size = new Size(105, 27);
        btnSelectFloatAccountName.TabIndex = 8;
        btnSelectFloatAccountName.TabStop = false;
        btnSelectFloatAccountName.Text = ela.jfo.BMD();
        btnSelectFloatAccountName.TextAlign = ContentAlignment.MiddleRight;
        btnSelectFloatAccountName.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnSelectFloatAccountName.UseVisualStyleBackColor = false;
        btnSelectFloatAccountName.Click += btnCustomerCode_Click;
        // 
        // TBP2
        // 
        TBP2.BackColor = Color.FromArgb(235, 242, 244);
        TBP2.Controls.Add(GVD);
        TBP2.Font = new Font(ela.jfo.aq(), 9.2f);
        TBP2.ForeColor = Color.FromArgb(26, 46, 53);
        TBP2.Location = new Point(0, 32);
        TBP2.Name = ela.jfo.aiE();
        TBP2.Padding = new Padding(3);
        TBP2.Size = new Size(800, 363);
        TBP2.TabIndex = 1;
        TBP2.Text = ela.jfo.Bmb();
        // 
        // GVD
        // 
        GVD.AllowUserToOrderColumns = true;
        GVD.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        GVD.BackgroundColor = Color.FromArgb(168, 203, 216);
        GVD.BorderStyle = BorderStyle.None;
        columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        columnHeadersStyle.BackColor = Color.FromArgb(143, 184, 200);
        // 8.28 is 9.2 × 0.9, so the column titles are bold and one tenth smaller than the cell
        // text.
        columnHeadersStyle.Font = new Font(ela.jfo.aq(), 8.28f, FontStyle.Bold);
        columnHeadersStyle.ForeColor = Color.Black;
        columnHeadersStyle.SelectionBackColor = Color.FromArgb(128, 169, 185);
        columnHeadersStyle.SelectionForeColor = Color.Black;
        // Wrapping headers together with the AutoSize height mode below let long titles take
        // several lines instead of being cut off.
        columnHeadersStyle.WrapMode = DataGridViewTriState.True;
        GVD.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
        GVD.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        cellStyle.BackColor = SystemColors.Window;
        cellStyle.Font = new Font(ela.jfo.aq(), 9.2f);
        cellStyle.ForeColor = Color.FromArgb(26, 46, 53);
        cellStyle.SelectionBackColor = Color.FromArgb(115, 206, 225);
        cellStyle.SelectionForeColor = Color.FromArgb(26, 46, 53);
        // Rows built from the template override this False with the template's True, because a
        // row's style takes precedence over the grid default. Cell text therefore still wraps, and
        // AllCells row sizing grows each row to fit.
        cellStyle.WrapMode = DataGridViewTriState.False;
        GVD.DefaultCellStyle = cellStyle;
        GVD.Dock = DockStyle.Fill;
        // Without this, the system visual style draws the headers and the header background
        // colours set above are ignored.
        GVD.EnableHeadersVisualStyles = false;
        GVD.Font = new Font(ela.jfo.aq(), 9.2f);
        // The grid fills the page inside its 3-pixel padding: 800 − 6 = 794 wide and 363 − 6 = 357
        // high.
        GVD.Location = new Point(3, 3);
        GVD.Margin = new Padding(0, 18, 0, 18);
        GVD.Name = ela.jfo.BmC();
        GVD.RightToLeft = RightToLeft.Yes;
        rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        rowHeadersStyle.BackColor = Color.FromArgb(143, 184, 200);
        rowHeadersStyle.Font = new Font(ela.jfo.aq(), 9.2f);
        rowHeadersStyle.ForeColor = Color.Black;
        rowHeadersStyle.SelectionBackColor = Color.FromArgb(128, 169, 185);
        rowHeadersStyle.SelectionForeColor = Color.Black;
        rowHeadersStyle.WrapMode = DataGridViewTriState.True;
        GVD.RowHeadersDefaultCellStyle = rowHeadersStyle;
        // A fixed 15-pixel row header strip that users cannot drag wider.
        GVD.RowHeadersWidth = 15;
        GVD.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        GVD.RowTemplate.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        GVD.RowTemplate.Resizable = DataGridViewTriState.True;
        GVD.Size = new Size(794, 357);
        GVD.TabIndex = 4;
        GVD.TotalRowBackColor = Color.Empty;
        GVD.TotalRowFont = new Font(ela.jfo.aq(), 9.2f);
        GVD.TotalRowForeColor = Color.Empty;
        GVD.TotalRowHeight = 25;
        // 
        // TBP3
        // 
        TBP3.BackColor = Color.FromArgb(235, 242, 244);
        TBP3.Controls.Add(txtDepositId);
        TBP3.Controls.Add(lblDepositId);
        TBP3.Controls.Add(txtSourceDoc);
        TBP3.Controls.Add(txtSourceModule);
        TBP3.Controls.Add(txtSourceId);
        TBP3.Controls.Add(lblSourceId);
        TBP3.Controls.Add(txtBranchId);
        TBP3.Controls.Add(lblBranchId);
        TBP3.Controls.Add(txtCompanyId);
        TBP3.Controls.Add(label3);
        TBP3.Controls.Add(txtiBanCode);
        TBP3.Controls.Add(lblBanCode);
        TBP3.Controls.Add(lblSourceDoc);
        TBP3.Controls.Add(lblSourceModule);
        TBP3.Font = new Font(ela.jfo.aq(), 9.2f);
        TBP3.ForeColor = Color.FromArgb(26, 46, 53);
        TBP3.Location = new Point(0, 32);
        TBP3.Margin = new Padding(41, 18, 41, 18);
        TBP3.Name = ela.jfo.azq();
        TBP3.Padding = new Padding(41, 18, 41, 18);
        TBP3.Size = new Size(800, 363);
        TBP3.TabIndex = 3;
        TBP3.Text = ela.jfo.aie();
        // 
        // txtDepositId
        // 
        txtDepositId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtDepositId.BackColor = Color.FromArgb(240, 245, 247);
        txtDepositId.BorderStyle = BorderStyle.None;
        // Disabled as well as read-only. Unlike the other read-only boxes on this page, it cannot
        // take focus at all.
        txtDepositId.Enabled = false;
        txtDepositId.Font = new Font(ela.jfo.aq(), 9.2f);
        txtDepositId.ForeColor = Color.FromArgb(74, 93, 102);
        txtDepositId.Location = new Point(516, 235);
        txtDepositId.Margin = new Padding(2, 0, 2, 0);
        txtDepositId.Name = ela.jfo.aiF();
        txtDepositId.ReadOnly = true;
        txtDepositId.Size = new Size(130, 22);
        txtDepositId.TabIndex = 281;
        txtDepositId.TabStop = false;
        // 
        // lblDepositId
        // 
        lblDepositId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblDepositId.AutoSize = true;
        lblDepositId.BackColor = Color.Transparent;
        lblDepositId.Font = new Font(ela.jfo.aq(), 9.2f);
        lblDepositId.ForeColor = Color.FromArgb(26, 46, 53);
        lblDepositId.Location = new Point(653, 237);
        lblDepositId.Margin = new Padding(55, 0, 55, 0);
        lblDepositId.Name = ela.jfo.aif();
        lblDepositId.Size = new Size(74, 22);
        lblDepositId.TabIndex = 282;
        lblDepositId.Text = ela.jfo.aiG();
        // 
        // txtSourceDoc
        // 
        txtSourceDoc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtSourceDoc.BackColor = Color.FromArgb(240, 245, 247);
        txtSourceDoc.BorderStyle = BorderStyle.None;
        txtSourceDoc.Font = new Font(ela.jfo.aq(), 9.2f);
        txtSourceDoc.ForeColor = Color.FromArgb(74, 93, 102);
        txtSourceDoc.Location = new Point(291, 200);
        txtSourceDoc.Margin = new Padding(2, 0, 2, 0);
        txtSourceDoc.Name = ela.jfo.ahR();
        txtSourceDoc.ReadOnly = true;
        txtSourceDoc.Size = new Size(355, 22);
        txtSourceDoc.TabIndex = 88;
        // 
        // txtSourceModule
        // 
        txtSourceModule.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtSourceModule.BackColor = Color.FromArgb(240, 245, 247);
        txtSourceModule.BorderStyle = BorderStyle.None;
        txtSourceModule.Font = new Font(ela.jfo.aq(), 9.2f);
        txtSourceModule.ForeColor = Color.FromArgb(74, 93, 102);
        txtSourceModule.Location = new Point(290, 74);
        txtSourceModule.Margin = new Padding(2, 0, 2, 0);
        txtSourceModule.Name = ela.jfo.ahq();
        txtSourceModule.ReadOnly = true;
        txtSourceModule.Size = new Size(355, 22);
        txtSourceModule.TabIndex = 87;
        // 
        // txtSourceId
        // 
        txtSourceId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtSourceId.BackColor = Color.FromArgb(240, 245, 247);
        txtSourceId.BorderStyle = BorderStyle.None;
        txtSourceId.Font = new Font(ela.jfo.aq(), 9.2f);
        txtSourceId.ForeColor = Color.FromArgb(74, 93, 102);
        txtSourceId.Location = new Point(291, 165);
        txtSourceId.Margin = new Padding(2, 0, 2, 0);
        txtSourceId.Name = ela.jfo.ahk();
        txtSourceId.ReadOnly = true;
        txtSourceId.Size = new Size(93, 22);
        txtSourceId.TabIndex = 92;
        // 
        // lblSourceId
        // 
        lblSourceId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblSourceId.AutoSize = true;
        lblSourceId.BackColor = Color.Transparent;
        lblSourceId.Font = new Font(ela.jfo.aq(), 9.2f);
        lblSourceId.ForeColor = Color.FromArgb(26, 46, 53);
        lblSourceId.Location = new Point(390, 167);
        lblSourceId.Margin = new Padding(41, 0, 41, 0);
        lblSourceId.Name = ela.jfo.ahj();
        lblSourceId.Size = new Size(86, 22);
        lblSourceId.TabIndex = 81;
        lblSourceId.Text = ela.jfo.ahK();
        // 
        // txtBranchId
        // 
        txtBranchId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtBranchId.BackColor = Color.FromArgb(240, 245, 247);
        txtBranchId.BorderStyle = BorderStyle.None;
        txtBranchId.Font = new Font(ela.jfo.aq(), 9.2f);
        txtBranchId.ForeColor = Color.FromArgb(74, 93, 102);
        txtBranchId.Location = new Point(508, 165);
        txtBranchId.Margin = new Padding(2, 0, 2, 0);
        txtBranchId.Name = ela.jfo.ahJ();
        txtBranchId.ReadOnly = true;
        txtBranchId.Size = new Size(139, 22);
        txtBranchId.TabIndex = 91;
        // 
        // lblBranchId
        // 
        lblBranchId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblBranchId.AutoSize = true;
        lblBranchId.BackColor = Color.Transparent;
        lblBranchId.Font = new Font(ela.jfo.aq(), 9.2f);
        lblBranchId.ForeColor = Color.FromArgb(26, 46, 53);
        lblBranchId.Location = new Point(653, 167);
        lblBranchId.Margin = new Padding(41, 0, 41, 0);
        lblBranchId.Name = ela.jfo.ahp();
        lblBranchId.Size = new Size(89, 22);
        lblBranchId.TabIndex = 82;
        lblBranchId.Text = ela.jfo.ahQ();
        // 
        // txtCompanyId
        // 
        txtCompanyId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtCompanyId.BackColor = Color.FromArgb(240, 245, 247);
        txtCompanyId.BorderStyle = BorderStyle.None;
        txtCompanyId.Font = new Font(ela.jfo.aq(), 9.2f);
        txtCompanyId.ForeColor = Color.FromArgb(74, 93, 102);
        txtCompanyId.Location = new Point(290, 38);
        txtCompanyId.Margin = new Padding(2, 0, 2, 0);
        txtCompanyId.Name = ela.jfo.ahi();
        txtCompanyId.ReadOnly = true;
        txtCompanyId.Size = new Size(93, 22);
        txtCompanyId.TabIndex = 90;
        // 
        // label3
        // 
        label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label3.AutoSize = true;
        label3.BackColor = Color.Transparent;
        label3.Font = new Font(ela.jfo.aq(), 9.2f);
        label3.ForeColor = Color.FromArgb(26, 46, 53);
        label3.Location = new Point(390, 40);
        label3.Margin = new Padding(41, 0, 41, 0);
        label3.Name = ela.jfo.ahh();
        label3.Size = new Size(58, 22);
        label3.TabIndex = 83;
        label3.Text = ela.jfo.ahI();
        // 
        // txtiBanCode
        // 
        txtiBanCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        txtiBanCode.BackColor = Color.FromArgb(240, 245, 247);
        txtiBanCode.BorderStyle = BorderStyle.None;
        txtiBanCode.Font = new Font(ela.jfo.aq(), 9.2f);
        txtiBanCode.ForeColor = Color.FromArgb(74, 93, 102);
        txtiBanCode.Location = new Point(507, 36);
        txtiBanCode.Margin = new Padding(2, 0, 2, 0);
        txtiBanCode.Name = ela.jfo.ahH();
        txtiBanCode.ReadOnly = true;
        txtiBanCode.Size = new Size(139, 22);
        txtiBanCode.TabIndex = 89;
        // 
        // lblBanCode
        // 
        lblBanCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblBanCode.AutoSize = true;
        lblBanCode.BackColor = Color.Transparent;
        lblBanCode.Font = new Font(ela.jfo.aq(), 9.2f);
        lblBanCode.ForeColor = Color.FromArgb(26, 46, 53);
        lblBanCode.Location = new Point(653, 38);
        lblBanCode.Margin = new Padding(41, 0, 41, 0);
        lblBanCode.Name = ela.jfo.aho();
        lblBanCode.Size = new Size(61, 22);
        lblBanCode.TabIndex = 84;
        lblBanCode.Text = ela.jfo.ahP();
        // 
        // lblSourceDoc
        // 
        lblSourceDoc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblSourceDoc.AutoSize = true;
        lblSourceDoc.BackColor = Color.Transparent;
        lblSourceDoc.Font = new Font(ela.jfo.aq(), 9.2f);
        lblSourceDoc.ForeColor = Color.FromArgb(26, 46, 53);
        lblSourceDoc.Location = new Point(653, 202);
        lblSourceDoc.Margin = new Padding(41, 0, 41, 0);
        lblSourceDoc.Name = ela.jfo.ahn();
        lblSourceDoc.Size = new Size(94, 22);
        lblSourceDoc.TabIndex = 85;
        lblSourceDoc.Text = ela.jfo.ahO();
        // 
        // lblSourceModule
        // 
        lblSourceModule.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblSourceModule.AutoSize = true;
        lblSourceModule.BackColor = Color.Transparent;
        lblSourceModule.Font = new Font(ela.jfo.aq(), 9.2f);
        lblSourceModule.ForeColor = Color.FromArgb(26, 46, 53);
        lblSourceModule.Location = new Point(653, 76);
        lblSourceModule.Margin = new Padding(41, 0, 41, 0);
        lblSourceModule.Name = ela.jfo.ahm();
        lblSourceModule.Size = new Size(66, 22);
        lblSourceModule.TabIndex = 86;
        lblSourceModule.Text = ela.jfo.Bmc();
        // 
        // BTNEdit
        // 
        BTNEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        // The three bottom buttons sit at x 32, 142 and 252, each 100 wide, leaving 10-pixel gaps.
        // Anchored bottom-left, they stay in that corner of the panel as the form resizes.
        BTNEdit.BackColor = Color.FromArgb(168, 203, 216);
        BTNEdit.FlatAppearance.BorderSize = 0;
        BTNEdit.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BTNEdit.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BTNEdit.FlatStyle = FlatStyle.Flat;
        BTNEdit.Font = new Font(ela.jfo.aq(), 9.2f);
        BTNEdit.ForeColor = Color.FromArgb(26, 46, 53);
        BTNEdit.Location = new Point(142, 7);
        BTNEdit.Margin = new Padding(41, 18, 41, 18);
        BTNEdit.Name = ela.jfo.BmD();
        BTNEdit.Size = new Size(100, 27);
        BTNEdit.TabIndex = 1;
        BTNEdit.Text = ela.jfo.aFK();
        BTNEdit.UseVisualStyleBackColor = false;
        BTNEdit.Click += BTNEdit_Click;
        // 
        // btnNext
        // 
        btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnNext.BackColor = Color.FromArgb(168, 203, 216);
        // When the form is shown modally, clicking closes it with Cancel once handler b returns,
        // unless b sets the form's DialogResult back to None.
        btnNext.DialogResult = DialogResult.Cancel;
        btnNext.FlatAppearance.BorderSize = 0;
        btnNext.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnNext.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnNext.FlatStyle = FlatStyle.Flat;
        btnNext.Font = new Font(ela.jfo.aq(), 9.2f);
        btnNext.ForeColor = Color.FromArgb(26, 46, 53);
        btnNext.Location = new Point(32, 7);
        btnNext.Margin = new Padding(41, 18, 41, 18);
        btnNext.Name = ela.jfo.rU();
        btnNext.Size = new Size(100, 27);
        btnNext.TabIndex = 2;
        btnNext.Text = ela.jfo.aFj();
        btnNext.UseVisualStyleBackColor = false;
        btnNext.Click += BtnExit_Click;
        // 
        // BTNpay
        // 
        BTNpay.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        BTNpay.BackColor = Color.FromArgb(168, 203, 216);
        BTNpay.FlatAppearance.BorderSize = 0;
        BTNpay.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BTNpay.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BTNpay.FlatStyle = FlatStyle.Flat;
        BTNpay.Font = new Font(ela.jfo.aq(), 9.2f);
        BTNpay.ForeColor = Color.FromArgb(26, 46, 53);
        BTNpay.Location = new Point(252, 7);
        BTNpay.Margin = new Padding(55, 18, 55, 18);
        BTNpay.Name = ela.jfo.Bkf();
        BTNpay.Size = new Size(100, 27);
        // TabIndex 0 inside the panel makes this the first of the three bottom buttons reached by
        // Tab.
        BTNpay.TabIndex = 0;
        BTNpay.Text = ela.jfo.BkG();
        BTNpay.UseVisualStyleBackColor = false;
        BTNpay.Click += BtnSave_Click;
        // 
        // panel1
        // 
        panel1.BackColor = Color.FromArgb(235, 242, 244);
        panel1.Controls.Add(BTNpay);
        panel1.Controls.Add(btnNext);
        panel1.Controls.Add(BTNEdit);
        panel1.Dock = DockStyle.Bottom;
        panel1.Font = new Font(ela.jfo.aq(), 9.2f);
        panel1.ForeColor = Color.FromArgb(26, 46, 53);
        // Docking recomputes this position; 421 is 461 − 40.
        panel1.Location = new Point(0, 421);
        panel1.Name = ela.jfo.kL();
        panel1.Size = new Size(800, 40);
        panel1.TabIndex = 1;
        // 
        // FrmCheckPay
        // 
        AcceptButton = BTNpay;
        // Sizes and positions here are in 96-DPI pixels. The form rescales from this baseline only
        // under a DPI or font AutoScaleMode.
        AutoScaleDimensions = new SizeF(96F, 96F);
        ClientSize = new Size(800, 461);
        // Docking is resolved from the last-added control backwards. panel1 is docked to the bottom
        // first, then toolbarTop to the top, and CTC fills what remains. If CTC were added last, it would
        // fill the whole client area and the other two would overlap it.
        Controls.Add(CTC);
        Controls.Add(toolbarTop);
        Controls.Add(panel1);
        Margin = new Padding(41, 18, 41, 18);
        // MinimumSize is the outer size including border and caption, so 816 × 500 exceeds the 800
        // × 461 client area. MinimumFormSize is given the same pair.
        MinimumFormSize = new Size(816, 500);
        MinimumSize = new Size(816, 500);
        Name = ela.jfo.Bmd();
        Text = ela.jfo.BmE();
        // FrmCheckPay_Load is raised before the form is first displayed, after every control above exists.
        Load += FrmCheckPay_Load;
        // ResumeLayout(false) re-enables layout without running it now. Only the two pages holding
        // auto-sized labels get an immediate PerformLayout; the rest is laid out when the form is
        // shown.
        CTC.ResumeLayout(false);
        TBP1.ResumeLayout(false);
        TBP1.PerformLayout();
        TBP2.ResumeLayout(false);
        ((ISupportInitialize)GVD).EndInit();
        TBP3.ResumeLayout(false);
        TBP3.PerformLayout();
        panel1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
