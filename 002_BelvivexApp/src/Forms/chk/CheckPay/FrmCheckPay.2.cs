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
    /// handler A attached near the end is raised later, when the form is first shown.
    /// </summary>
    private void n()
    {
        // Components that are not controls, such as the tooltip created below, are registered with
        // this container so they are disposed with it. Controls are disposed through their
        // parents' Controls collections instead.
        BeO = new Container();
        // Reads the resources embedded for FrmCheckPay. Only the three small image buttons on the
        // first tab take their images from here; the other images come from the project-wide
        // resources.
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmCheckPay));
        // These three styles are filled in further down and then assigned to the grid as its
        // column header, cell and row header defaults.
        DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
        Beo = new BaseToolbar();
        BeP = new CustomTabControl();
        Bep = new TabPage();
        BFO = new TextBox();
        BFo = new Label();
        BFm = new Button();
        BFM = new Button();
        BFj = new Button();
        BFK = new Button();
        BFk = new TextBox();
        BFi = new TextBox();
        BFJ = new TextBox();
        BeZ = new Button();
        Bez = new MaskedTextBox();
        BFA = new TextBox();
        BFa = new TextBox();
        BFB = new TextBox();
        BFb = new Label();
        BFC = new Button();
        BFc = new TextBox();
        BFD = new TextBox();
        BFd = new Button();
        BFE = new TextBox();
        BFe = new Button();
        BFF = new Button();
        BFf = new MaskedTextBox();
        BFG = new TextBox();
        BFg = new Button();
        BFH = new Label();
        BFh = new Button();
        BFI = new Button();
        BeQ = new TabPage();
        BFn = new DataGridViewTotals();
        Ber = new TabPage();
        BeY = new TextBox();
        Bey = new Label();
        BeS = new TextBox();
        Bes = new TextBox();
        BeT = new TextBox();
        Bet = new Label();
        BeU = new TextBox();
        Beu = new Label();
        BeV = new TextBox();
        Bev = new Label();
        BeW = new TextBox();
        Bew = new Label();
        BeX = new Label();
        Bex = new Label();
        BeR = new Button();
        Beq = new Button();
        // Passing the container ties the tooltip's lifetime to it.
        BFL = new ToolTip(BeO);
        BFl = new Button();
        BFN = new Panel();
        // Layout is suspended on every container before its children and properties are set, so
        // the many position and size changes below do not each start a layout pass. Every Suspend
        // needs its matching Resume at the end; while the count stays raised, that container does
        // not lay out its children.
        BeP.SuspendLayout();
        Bep.SuspendLayout();
        BeQ.SuspendLayout();
        ((ISupportInitialize)BFn).BeginInit();
        // The grid's BeginInit just above holds back its initialization until the matching EndInit
        // near the end, so its style and size settings are applied as one batch.
        Ber.SuspendLayout();
        BFN.SuspendLayout();
        SuspendLayout();
        // 
        // Beo
        // 
        Beo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Beo.BackColor = Color.FromArgb(235, 242, 244);
        // Docked to the top with height 26. The tab control below starts at y 26 and the bottom
        // panel is 40 high, so 26 + 395 + 40 gives the 461-pixel client height.
        Beo.Dock = DockStyle.Top;
        Beo.Font = new Font(ela.jfo.aq(), 9.2f);
        Beo.ForeColor = Color.FromArgb(26, 46, 53);
        Beo.Location = new Point(0, 0);
        Beo.Margin = new Padding(0);
        Beo.MinimumSize = new Size(700, 24);
        Beo.Name = ela.jfo.YO();
        Beo.RightToLeft = RightToLeft.Yes;
        Beo.Size = new Size(800, 26);
        Beo.TabIndex = 0;
        // 
        // BeP
        // 
        BeP.Controls.Add(Bep);
        BeP.Controls.Add(BeQ);
        BeP.Controls.Add(Ber);
        BeP.Dock = DockStyle.Fill;
        // The tab headers are painted in code instead of by the system. With Fixed size mode every
        // header is 80 by 32 whatever its text.
        BeP.DrawMode = TabDrawMode.OwnerDrawFixed;
        BeP.Font = new Font(ela.jfo.aq(), 9.2f);
        BeP.ForeColor = Color.FromArgb(26, 46, 53);
        // The 32-pixel header height is why every page is placed at y 32 and is 363 high: 395
        // minus 32.
        BeP.ItemSize = new Size(80, 32);
        BeP.Location = new Point(0, 26);
        BeP.Margin = new Padding(41, 18, 41, 18);
        BeP.MaxTabWidth = 160;
        BeP.Name = ela.jfo.vY();
        BeP.Padding = new Point(0);
        // RightToLeftLayout mirrors the tab strip and page contents only when RightToLeft resolves
        // to Yes. It is not set on this control, so the value comes from the parent.
        BeP.RightToLeftLayout = true;
        // Must follow the Controls.Add calls above; index 0 is the first page added.
        BeP.SelectedIndex = 0;
        BeP.Size = new Size(800, 395);
        BeP.SizeMode = TabSizeMode.Fixed;
        BeP.TabIndex = 0;
        // 
        // Bep
        // 
        Bep.BackColor = Color.FromArgb(235, 242, 244);
        // Controls.Add order sets z-order only. Keyboard order on this page is decided by the
        // TabIndex values below.
        Bep.Controls.Add(BFO);
        Bep.Controls.Add(BFo);
        Bep.Controls.Add(BFm);
        Bep.Controls.Add(BFM);
        Bep.Controls.Add(BFj);
        Bep.Controls.Add(BFK);
        Bep.Controls.Add(BFk);
        Bep.Controls.Add(BFi);
        Bep.Controls.Add(BFJ);
        Bep.Controls.Add(BeZ);
        Bep.Controls.Add(Bez);
        Bep.Controls.Add(BFA);
        Bep.Controls.Add(BFa);
        Bep.Controls.Add(BFB);
        Bep.Controls.Add(BFb);
        Bep.Controls.Add(BFC);
        Bep.Controls.Add(BFc);
        Bep.Controls.Add(BFD);
        Bep.Controls.Add(BFd);
        Bep.Controls.Add(BFE);
        Bep.Controls.Add(BFe);
        Bep.Controls.Add(BFF);
        Bep.Controls.Add(BFf);
        Bep.Controls.Add(BFG);
        Bep.Controls.Add(BFg);
        Bep.Controls.Add(BFH);
        Bep.Controls.Add(BFh);
        Bep.Controls.Add(BFI);
        Bep.Font = new Font(ela.jfo.aq(), 9.2f);
        Bep.ForeColor = Color.FromArgb(26, 46, 53);
        Bep.Location = new Point(0, 32);
        Bep.Name = ela.jfo.aIr();
        Bep.Padding = new Padding(3);
        Bep.Size = new Size(800, 363);
        Bep.TabIndex = 0;
        Bep.Text = ela.jfo.BMn();
        // 
        // BFO
        // 
        BFO.BackColor = Color.FromArgb(255, 255, 255);
        BFO.BorderStyle = BorderStyle.None;
        BFO.Font = new Font(ela.jfo.aq(), 9.2f);
        BFO.ForeColor = Color.FromArgb(26, 46, 53);
        BFO.Location = new Point(28, 47);
        BFO.Margin = new Padding(3, 0, 3, 0);
        BFO.Name = ela.jfo.aid();
        BFO.Size = new Size(88, 22);
        BFO.TabIndex = 17;
        BFO.TextAlign = HorizontalAlignment.Center;
        // 
        // BFo
        // 
        BFo.AutoSize = true;
        BFo.BackColor = Color.Transparent;
        BFo.Font = new Font(ela.jfo.aq(), 9.2f);
        BFo.ForeColor = Color.FromArgb(26, 46, 53);
        BFo.Location = new Point(119, 50);
        BFo.Margin = new Padding(4, 0, 4, 0);
        BFo.Name = ela.jfo.rq();
        BFo.RightToLeft = RightToLeft.Yes;
        BFo.Size = new Size(63, 22);
        BFo.TabIndex = 16;
        BFo.Text = ela.jfo.BLH();
        // 
        // BFm
        // 
        BFm.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFm.BackColor = Color.Transparent;
        BFm.BackgroundImage = Properties.Resources.Wizard24x24;
        BFm.BackgroundImageLayout = ImageLayout.None;
        BFm.FlatAppearance.BorderSize = 0;
        BFm.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFm.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFm.FlatStyle = FlatStyle.Flat;
        BFm.Font = new Font(ela.jfo.aq(), 9.2f);
        BFm.ForeColor = Color.FromArgb(26, 46, 53);
        BFm.Location = new Point(661, 264);
        BFm.Name = ela.jfo.ajb();
        BFm.RightToLeft = RightToLeft.No;
        BFm.Size = new Size(94, 27);
        BFm.TabIndex = 12;
        // The right-column action buttons all have TabStop off, so Tab moves between the input
        // fields and skips them. Their TabIndex values sit among the fields' values and matter
        // only if TabStop is turned back on.
        BFm.TabStop = false;
        BFm.Text = ela.jfo.vk();
        BFm.TextAlign = ContentAlignment.MiddleRight;
        BFm.TextImageRelation = TextImageRelation.TextBeforeImage;
        BFm.UseVisualStyleBackColor = false;
        BFm.Click += c;
        // 
        // BFM
        // 
        BFM.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFM.BackColor = Color.Transparent;
        BFM.BackgroundImage = Properties.Resources.Wizard24x24;
        BFM.BackgroundImageLayout = ImageLayout.None;
        BFM.FlatAppearance.BorderSize = 0;
        BFM.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFM.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFM.FlatStyle = FlatStyle.Flat;
        BFM.Font = new Font(ela.jfo.aq(), 9.2f);
        BFM.ForeColor = Color.FromArgb(26, 46, 53);
        BFM.Location = new Point(661, 232);
        BFM.Name = ela.jfo.BMO();
        BFM.RightToLeft = RightToLeft.No;
        BFM.Size = new Size(73, 27);
        BFM.TabIndex = 10;
        BFM.TabStop = false;
        BFM.Text = ela.jfo.aPw();
        BFM.TextAlign = ContentAlignment.MiddleRight;
        BFM.TextImageRelation = TextImageRelation.TextBeforeImage;
        BFM.UseVisualStyleBackColor = false;
        BFM.Click += C;
        // 
        // BFj
        // 
        BFj.BackColor = Color.Transparent;
        BFj.FlatAppearance.BorderSize = 0;
        BFj.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFj.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFj.FlatStyle = FlatStyle.Flat;
        BFj.Font = new Font(ela.jfo.aq(), 9.2f);
        BFj.ForeColor = Color.FromArgb(26, 46, 53);
        // The key must name an image entry in this form's resources. An entry of another type
        // makes the cast throw, and a missing key leaves the button without an image.
        BFj.Image = (Image)resources.GetObject(ela.jfo.BMo());
        BFj.Location = new Point(214, 72);
        BFj.Name = ela.jfo.BMP();
        BFj.Size = new Size(24, 27);
        BFj.TabIndex = 313;
        BFj.TabStop = false;
        BFj.UseVisualStyleBackColor = false;
        BFj.Click += J;
        // 
        // BFK
        // 
        BFK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFK.BackColor = Color.Transparent;
        BFK.BackgroundImage = Properties.Resources.Wizard24x24;
        BFK.BackgroundImageLayout = ImageLayout.None;
        BFK.FlatAppearance.BorderSize = 0;
        BFK.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFK.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFK.FlatStyle = FlatStyle.Flat;
        BFK.Font = new Font(ela.jfo.aq(), 9.2f);
        BFK.ForeColor = Color.FromArgb(26, 46, 53);
        BFK.Location = new Point(661, 105);
        BFK.Name = ela.jfo.BMp();
        BFK.RightToLeft = RightToLeft.No;
        BFK.Size = new Size(105, 27);
        BFK.TabIndex = 5;
        BFK.TabStop = false;
        BFK.Text = ela.jfo.BMQ();
        BFK.TextAlign = ContentAlignment.MiddleRight;
        BFK.TextImageRelation = TextImageRelation.TextBeforeImage;
        BFK.UseVisualStyleBackColor = false;
        BFK.Click += g;
        // 
        // BFk
        // 
        BFk.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        // Read-only fields use this pale background with the muted text colour (74, 93, 102),
        // while editable fields are white with (26, 46, 53). Every read-only box on the form keeps
        // this pairing.
        BFk.BackColor = Color.FromArgb(240, 245, 247);
        BFk.BorderStyle = BorderStyle.None;
        BFk.Font = new Font(ela.jfo.aq(), 9.2f);
        BFk.ForeColor = Color.FromArgb(74, 93, 102);
        // Its right edge is 243 + 411 = 654. The other first-tab inputs in the right column end on
        // the same edge, leaving 7 pixels before the button column at x 661.
        BFk.Location = new Point(243, 107);
        BFk.Margin = new Padding(2, 0, 2, 0);
        BFk.Name = ela.jfo.BMq();
        // Read-only boxes carry TabIndex values from 291 to 313, after the editable fields
        // numbered 0 to 17. They keep TabStop, so Tab still visits them after the inputs.
        BFk.ReadOnly = true;
        BFk.RightToLeft = RightToLeft.No;
        BFk.Size = new Size(411, 22);
        BFk.TabIndex = 312;
        BFk.TextAlign = HorizontalAlignment.Right;
        // This is the only tooltip set on the form.
        BFL.SetToolTip(BFk, ela.jfo.BMR());
        // 
        // BFi
        // 
        BFi.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFi.BackColor = Color.FromArgb(255, 255, 255);
        BFi.BorderStyle = BorderStyle.None;
        BFi.Font = new Font(ela.jfo.aq(), 9.2f);
        BFi.ForeColor = Color.FromArgb(26, 46, 53);
        BFi.Location = new Point(566, 201);
        BFi.Margin = new Padding(2, 0, 2, 0);
        // MaxLength limits only what the user types or pastes. Text assigned from code is not cut
        // to 11 characters.
        BFi.MaxLength = 11;
        BFi.Name = ela.jfo.ajd();
        BFi.RightToLeft = RightToLeft.No;
        BFi.Size = new Size(88, 22);
        BFi.TabIndex = 9;
        BFi.TextAlign = HorizontalAlignment.Center;
        // Leave is raised when focus moves to another control. For a button clicked with the mouse
        // this happens before that button's Click, so handler e has run by then.
        BFi.Leave += e;
        // 
        // BFJ
        // 
        BFJ.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        BFJ.BackColor = Color.FromArgb(240, 245, 247);
        BFJ.BorderStyle = BorderStyle.None;
        BFJ.Font = new Font(ela.jfo.aq(), 9.2f);
        BFJ.ForeColor = Color.FromArgb(74, 93, 102);
        BFJ.Location = new Point(58, 201);
        BFJ.Margin = new Padding(2, 0, 2, 0);
        BFJ.Name = ela.jfo.ajE();
        BFJ.ReadOnly = true;
        BFJ.Size = new Size(504, 22);
        BFJ.TabIndex = 310;
        // 
        // BeZ
        // 
        BeZ.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeZ.BackColor = Color.Transparent;
        BeZ.BackgroundImage = Properties.Resources.Calendar24x24;
        BeZ.BackgroundImageLayout = ImageLayout.None;
        BeZ.FlatAppearance.BorderSize = 0;
        BeZ.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BeZ.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BeZ.FlatStyle = FlatStyle.Flat;
        BeZ.Font = new Font(ela.jfo.aq(), 9.2f);
        BeZ.ForeColor = Color.FromArgb(26, 46, 53);
        BeZ.Location = new Point(661, 12);
        BeZ.Name = ela.jfo.BMr();
        BeZ.RightToLeft = RightToLeft.No;
        BeZ.Size = new Size(94, 27);
        BeZ.TabIndex = 0;
        BeZ.Text = ela.jfo.aug();
        BeZ.TextAlign = ContentAlignment.MiddleRight;
        BeZ.TextImageRelation = TextImageRelation.TextBeforeImage;
        BeZ.UseVisualStyleBackColor = false;
        BeZ.Click += d;
        // 
        // Bez
        // 
        Bez.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Bez.BackColor = Color.FromArgb(255, 255, 255);
        Bez.BorderStyle = BorderStyle.None;
        Bez.Font = new Font(ela.jfo.aq(), 9.2f);
        Bez.ForeColor = Color.FromArgb(26, 46, 53);
        Bez.Location = new Point(565, 13);
        // Both masked fields get the same mask, so their Text values share one layout.
        Bez.Mask = ela.jfo.ll();
        Bez.Name = ela.jfo.BMS();
        Bez.RightToLeft = RightToLeft.No;
        Bez.Size = new Size(88, 22);
        Bez.TabIndex = 1;
        // With TabStop off, Tab skips this field; focus reaches it only by mouse or from code.
        Bez.TabStop = false;
        Bez.TextAlign = HorizontalAlignment.Center;
        // Text includes prompt characters and literals, so an unfilled field does not read as an
        // empty string. A plain empty-string check on its Text cannot tell whether anything was
        // entered.
        Bez.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
        // 
        // BFA
        // 
        BFA.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFA.BackColor = Color.FromArgb(240, 245, 247);
        BFA.BorderStyle = BorderStyle.None;
        BFA.Font = new Font(ela.jfo.aq(), 9.2f);
        BFA.ForeColor = Color.FromArgb(74, 93, 102);
        BFA.Location = new Point(510, 44);
        BFA.Margin = new Padding(2, 0, 2, 0);
        // The box is read-only, so this limit never constrains user input, and values set from
        // code are not truncated. A read-only box can still take focus, so Leave handler f can
        // run.
        BFA.MaxLength = 11;
        BFA.Name = ela.jfo.BMs();
        BFA.ReadOnly = true;
        BFA.RightToLeft = RightToLeft.No;
        BFA.Size = new Size(144, 22);
        BFA.TabIndex = 3;
        BFA.TextAlign = HorizontalAlignment.Center;
        BFA.Leave += f;
        // 
        // BFa
        // 
        BFa.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        BFa.BackColor = Color.FromArgb(240, 245, 247);
        BFa.BorderStyle = BorderStyle.None;
        BFa.Font = new Font(ela.jfo.aq(), 9.2f);
        BFa.ForeColor = Color.FromArgb(74, 93, 102);
        BFa.Location = new Point(243, 44);
        BFa.Margin = new Padding(2, 0, 2, 0);
        BFa.Name = ela.jfo.BMT();
        BFa.ReadOnly = true;
        BFa.Size = new Size(263, 22);
        BFa.TabIndex = 306;
        // 
        // BFB
        // 
        BFB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFB.BackColor = Color.FromArgb(255, 255, 255);
        BFB.BorderStyle = BorderStyle.None;
        BFB.Font = new Font(ela.jfo.aq(), 9.2f);
        BFB.ForeColor = Color.FromArgb(26, 46, 53);
        BFB.Location = new Point(366, 138);
        BFB.Margin = new Padding(2, 0, 2, 0);
        BFB.Name = ela.jfo.BMt();
        BFB.RightToLeft = RightToLeft.No;
        BFB.Size = new Size(288, 22);
        BFB.TabIndex = 6;
        BFB.TextAlign = HorizontalAlignment.Right;
        // 
        // BFb
        // 
        BFb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFb.AutoSize = true;
        BFb.BackColor = Color.Transparent;
        BFb.Font = new Font(ela.jfo.aq(), 9.2f);
        BFb.ForeColor = Color.FromArgb(26, 46, 53);
        BFb.Location = new Point(661, 172);
        BFb.Margin = new Padding(3);
        BFb.Name = ela.jfo.aUk();
        BFb.Size = new Size(85, 22);
        BFb.TabIndex = 297;
        BFb.Text = ela.jfo.BMU();
        // 
        // BFC
        // 
        BFC.BackColor = Color.Transparent;
        BFC.FlatAppearance.BorderSize = 0;
        BFC.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFC.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFC.FlatStyle = FlatStyle.Flat;
        BFC.Font = new Font(ela.jfo.aq(), 9.2f);
        BFC.ForeColor = Color.FromArgb(26, 46, 53);
        BFC.Image = (Image)resources.GetObject(ela.jfo.BMu());
        BFC.Location = new Point(214, 103);
        BFC.Name = ela.jfo.BMV();
        BFC.Size = new Size(24, 27);
        BFC.TabIndex = 305;
        BFC.TabStop = false;
        BFC.UseVisualStyleBackColor = false;
        BFC.Click += i;
        // 
        // BFc
        // 
        BFc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;
        BFc.BackColor = Color.FromArgb(255, 255, 255);
        BFc.BorderStyle = BorderStyle.None;
        BFc.Font = new Font(ela.jfo.aq(), 9.2f);
        BFc.ForeColor = Color.FromArgb(26, 46, 53);
        BFc.Location = new Point(28, 264);
        // AcceptsReturn is left false, so Enter in this multiline box presses the form's accept
        // button instead of starting a new line. Ctrl+Enter inserts the line break.
        BFc.Multiline = true;
        BFc.Name = ela.jfo.aar();
        BFc.ScrollBars = ScrollBars.Vertical;
        BFc.Size = new Size(625, 92);
        BFc.TabIndex = 13;
        // 
        // BFD
        // 
        BFD.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        BFD.BackColor = Color.FromArgb(255, 255, 255);
        BFD.BorderStyle = BorderStyle.None;
        BFD.Font = new Font(ela.jfo.aq(), 9.2f);
        BFD.ForeColor = Color.FromArgb(26, 46, 53);
        BFD.Location = new Point(28, 234);
        BFD.Margin = new Padding(2, 0, 2, 0);
        BFD.Name = ela.jfo.BMv();
        BFD.Size = new Size(625, 22);
        BFD.TabIndex = 11;
        // 
        // BFd
        // 
        BFd.BackColor = Color.Transparent;
        BFd.FlatAppearance.BorderSize = 0;
        BFd.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFd.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFd.FlatStyle = FlatStyle.Flat;
        BFd.Font = new Font(ela.jfo.aq(), 9.2f);
        BFd.ForeColor = Color.FromArgb(26, 46, 53);
        BFd.Image = (Image)resources.GetObject(ela.jfo.BMW());
        BFd.Location = new Point(215, 43);
        BFd.Name = ela.jfo.BMw();
        BFd.Size = new Size(24, 27);
        BFd.TabIndex = 301;
        BFd.TabStop = false;
        BFd.UseVisualStyleBackColor = false;
        BFd.Click += I;
        // 
        // BFE
        // 
        BFE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFE.BackColor = Color.FromArgb(255, 255, 255);
        BFE.BorderStyle = BorderStyle.None;
        BFE.Font = new Font(ela.jfo.aq(), 9.2f);
        BFE.ForeColor = Color.FromArgb(26, 46, 53);
        BFE.Location = new Point(366, 169);
        BFE.Margin = new Padding(2, 0, 2, 0);
        // Caps typed or pasted input at 19 characters; text set from code is not shortened.
        BFE.MaxLength = 19;
        BFE.Name = ela.jfo.BMX();
        BFE.RightToLeft = RightToLeft.No;
        BFE.Size = new Size(288, 22);
        BFE.TabIndex = 7;
        BFE.TextAlign = HorizontalAlignment.Right;
        // 
        // BFe
        // 
        BFe.BackColor = Color.Transparent;
        BFe.BackgroundImage = Properties.Resources.Calendar24x24;
        BFe.BackgroundImageLayout = ImageLayout.None;
        BFe.FlatAppearance.BorderSize = 0;
        BFe.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFe.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFe.FlatStyle = FlatStyle.Flat;
        BFe.Font = new Font(ela.jfo.aq(), 9.2f);
        BFe.ForeColor = Color.FromArgb(26, 46, 53);
        // BFe and BFf sit at the far left with the default top-left anchor. They stay put when the
        // form widens while the right-hand column moves away from them.
        BFe.Location = new Point(117, 12);
        BFe.Name = ela.jfo.BMx();
        BFe.RightToLeft = RightToLeft.No;
        BFe.Size = new Size(94, 27);
        BFe.TabIndex = 14;
        BFe.Text = ela.jfo.BCJ();
        BFe.TextAlign = ContentAlignment.MiddleRight;
        BFe.TextImageRelation = TextImageRelation.TextBeforeImage;
        BFe.UseVisualStyleBackColor = false;
        BFe.Click += D;
        // 
        // BFF
        // 
        BFF.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFF.BackColor = Color.Transparent;
        BFF.BackgroundImage = Properties.Resources.Wizard24x24;
        BFF.BackgroundImageLayout = ImageLayout.None;
        BFF.FlatAppearance.BorderSize = 0;
        BFF.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFF.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFF.FlatStyle = FlatStyle.Flat;
        BFF.Font = new Font(ela.jfo.aq(), 9.2f);
        BFF.ForeColor = Color.FromArgb(26, 46, 53);
        BFF.Location = new Point(661, 74);
        BFF.Name = ela.jfo.BMY();
        BFF.RightToLeft = RightToLeft.No;
        BFF.Size = new Size(98, 27);
        BFF.TabIndex = 4;
        BFF.TabStop = false;
        BFF.Text = ela.jfo.BMy();
        BFF.TextAlign = ContentAlignment.MiddleRight;
        BFF.TextImageRelation = TextImageRelation.TextBeforeImage;
        BFF.UseVisualStyleBackColor = false;
        BFF.Click += G;
        // 
        // BFf
        // 
        BFf.BackColor = Color.FromArgb(255, 255, 255);
        BFf.BorderStyle = BorderStyle.None;
        BFf.Font = new Font(ela.jfo.aq(), 9.2f);
        BFf.ForeColor = Color.FromArgb(26, 46, 53);
        BFf.Location = new Point(28, 13);
        BFf.Mask = ela.jfo.ll();
        BFf.Name = ela.jfo.BMZ();
        BFf.RightToLeft = RightToLeft.No;
        BFf.Size = new Size(88, 22);
        BFf.TabIndex = 15;
        BFf.TabStop = false;
        BFf.TextAlign = HorizontalAlignment.Center;
        BFf.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
        // 
        // BFG
        // 
        BFG.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
        BFG.BackColor = Color.FromArgb(240, 245, 247);
        BFG.BorderStyle = BorderStyle.None;
        BFG.Font = new Font(ela.jfo.aq(), 9.2f);
        BFG.ForeColor = Color.FromArgb(74, 93, 102);
        BFG.Location = new Point(243, 76);
        BFG.Margin = new Padding(2, 0, 2, 0);
        BFG.Name = ela.jfo.BMz();
        BFG.ReadOnly = true;
        BFG.RightToLeft = RightToLeft.No;
        BFG.Size = new Size(411, 22);
        BFG.TabIndex = 291;
        BFG.TextAlign = HorizontalAlignment.Right;
        // 
        // BFg
        // 
        BFg.BackColor = Color.Transparent;
        BFg.FlatAppearance.BorderSize = 0;
        BFg.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFg.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFg.FlatStyle = FlatStyle.Flat;
        BFg.Font = new Font(ela.jfo.aq(), 9.2f);
        BFg.ForeColor = Color.FromArgb(26, 46, 53);
        BFg.Image = Properties.Resources.Cancel16x16;
        BFg.Location = new Point(28, 201);
        BFg.Name = ela.jfo.BmA();
        BFg.Size = new Size(24, 27);
        BFg.TabIndex = 296;
        BFg.TabStop = false;
        BFg.UseVisualStyleBackColor = false;
        BFg.Click += h;
        // 
        // BFH
        // 
        BFH.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFH.AutoSize = true;
        BFH.BackColor = Color.Transparent;
        BFH.Font = new Font(ela.jfo.aq(), 9.2f);
        BFH.ForeColor = Color.FromArgb(26, 46, 53);
        BFH.Location = new Point(661, 141);
        BFH.Margin = new Padding(3);
        BFH.Name = ela.jfo.aje();
        BFH.Size = new Size(62, 22);
        BFH.TabIndex = 304;
        BFH.Text = ela.jfo.Bma();
        // 
        // BFh
        // 
        BFh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFh.BackColor = Color.Transparent;
        BFh.BackgroundImage = Properties.Resources.Wizard24x24;
        BFh.BackgroundImageLayout = ImageLayout.None;
        BFh.FlatAppearance.BorderSize = 0;
        BFh.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFh.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFh.FlatStyle = FlatStyle.Flat;
        BFh.Font = new Font(ela.jfo.aq(), 9.2f);
        BFh.ForeColor = Color.FromArgb(26, 46, 53);
        BFh.Location = new Point(661, 42);
        BFh.Name = ela.jfo.BmB();
        BFh.RightToLeft = RightToLeft.No;
        BFh.Size = new Size(116, 27);
        BFh.TabIndex = 2;
        BFh.TabStop = false;
        BFh.Text = ela.jfo.aPb();
        BFh.TextAlign = ContentAlignment.MiddleRight;
        BFh.TextImageRelation = TextImageRelation.TextBeforeImage;
        BFh.UseVisualStyleBackColor = false;
        BFh.Click += F;
        // 
        // BFI
        // 
        BFI.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BFI.BackColor = Color.Transparent;
        BFI.BackgroundImage = Properties.Resources.Wizard24x24;
        BFI.BackgroundImageLayout = ImageLayout.None;
        BFI.FlatAppearance.BorderSize = 0;
        BFI.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFI.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFI.FlatStyle = FlatStyle.Flat;
        BFI.Font = new Font(ela.jfo.aq(), 9.2f);
        BFI.ForeColor = Color.FromArgb(26, 46, 53);
        BFI.Location = new Point(661, 199);
        BFI.Name = ela.jfo.Mb();
        BFI.RightToLeft = RightToLeft.No;
        BFI.Size = new Size(105, 27);
        BFI.TabIndex = 8;
        BFI.TabStop = false;
        BFI.Text = ela.jfo.BMD();
        BFI.TextAlign = ContentAlignment.MiddleRight;
        BFI.TextImageRelation = TextImageRelation.TextBeforeImage;
        BFI.UseVisualStyleBackColor = false;
        BFI.Click += E;
        // 
        // BeQ
        // 
        BeQ.BackColor = Color.FromArgb(235, 242, 244);
        BeQ.Controls.Add(BFn);
        BeQ.Font = new Font(ela.jfo.aq(), 9.2f);
        BeQ.ForeColor = Color.FromArgb(26, 46, 53);
        BeQ.Location = new Point(0, 32);
        BeQ.Name = ela.jfo.aiE();
        BeQ.Padding = new Padding(3);
        BeQ.Size = new Size(800, 363);
        BeQ.TabIndex = 1;
        BeQ.Text = ela.jfo.Bmb();
        // 
        // BFn
        // 
        BFn.AllowUserToOrderColumns = true;
        BFn.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        BFn.BackgroundColor = Color.FromArgb(168, 203, 216);
        BFn.BorderStyle = BorderStyle.None;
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
        BFn.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
        BFn.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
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
        BFn.DefaultCellStyle = cellStyle;
        BFn.Dock = DockStyle.Fill;
        // Without this, the system visual style draws the headers and the header background
        // colours set above are ignored.
        BFn.EnableHeadersVisualStyles = false;
        BFn.Font = new Font(ela.jfo.aq(), 9.2f);
        // The grid fills the page inside its 3-pixel padding: 800 − 6 = 794 wide and 363 − 6 = 357
        // high.
        BFn.Location = new Point(3, 3);
        BFn.Margin = new Padding(0, 18, 0, 18);
        BFn.Name = ela.jfo.BmC();
        BFn.RightToLeft = RightToLeft.Yes;
        rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        rowHeadersStyle.BackColor = Color.FromArgb(143, 184, 200);
        rowHeadersStyle.Font = new Font(ela.jfo.aq(), 9.2f);
        rowHeadersStyle.ForeColor = Color.Black;
        rowHeadersStyle.SelectionBackColor = Color.FromArgb(128, 169, 185);
        rowHeadersStyle.SelectionForeColor = Color.Black;
        rowHeadersStyle.WrapMode = DataGridViewTriState.True;
        BFn.RowHeadersDefaultCellStyle = rowHeadersStyle;
        // A fixed 15-pixel row header strip that users cannot drag wider.
        BFn.RowHeadersWidth = 15;
        BFn.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        BFn.RowTemplate.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        BFn.RowTemplate.Resizable = DataGridViewTriState.True;
        BFn.Size = new Size(794, 357);
        BFn.TabIndex = 4;
        BFn.TotalRowBackColor = Color.Empty;
        BFn.TotalRowFont = new Font(ela.jfo.aq(), 9.2f);
        BFn.TotalRowForeColor = Color.Empty;
        BFn.TotalRowHeight = 25;
        // 
        // Ber
        // 
        Ber.BackColor = Color.FromArgb(235, 242, 244);
        Ber.Controls.Add(BeY);
        Ber.Controls.Add(Bey);
        Ber.Controls.Add(BeS);
        Ber.Controls.Add(Bes);
        Ber.Controls.Add(BeT);
        Ber.Controls.Add(Bet);
        Ber.Controls.Add(BeU);
        Ber.Controls.Add(Beu);
        Ber.Controls.Add(BeV);
        Ber.Controls.Add(Bev);
        Ber.Controls.Add(BeW);
        Ber.Controls.Add(Bew);
        Ber.Controls.Add(BeX);
        Ber.Controls.Add(Bex);
        Ber.Font = new Font(ela.jfo.aq(), 9.2f);
        Ber.ForeColor = Color.FromArgb(26, 46, 53);
        Ber.Location = new Point(0, 32);
        Ber.Margin = new Padding(41, 18, 41, 18);
        Ber.Name = ela.jfo.azq();
        Ber.Padding = new Padding(41, 18, 41, 18);
        Ber.Size = new Size(800, 363);
        Ber.TabIndex = 3;
        Ber.Text = ela.jfo.aie();
        // 
        // BeY
        // 
        BeY.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeY.BackColor = Color.FromArgb(240, 245, 247);
        BeY.BorderStyle = BorderStyle.None;
        // Disabled as well as read-only. Unlike the other read-only boxes on this page, it cannot
        // take focus at all.
        BeY.Enabled = false;
        BeY.Font = new Font(ela.jfo.aq(), 9.2f);
        BeY.ForeColor = Color.FromArgb(74, 93, 102);
        BeY.Location = new Point(516, 235);
        BeY.Margin = new Padding(2, 0, 2, 0);
        BeY.Name = ela.jfo.aiF();
        BeY.ReadOnly = true;
        BeY.Size = new Size(130, 22);
        BeY.TabIndex = 281;
        BeY.TabStop = false;
        // 
        // Bey
        // 
        Bey.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Bey.AutoSize = true;
        Bey.BackColor = Color.Transparent;
        Bey.Font = new Font(ela.jfo.aq(), 9.2f);
        Bey.ForeColor = Color.FromArgb(26, 46, 53);
        Bey.Location = new Point(653, 237);
        Bey.Margin = new Padding(55, 0, 55, 0);
        Bey.Name = ela.jfo.aif();
        Bey.Size = new Size(74, 22);
        Bey.TabIndex = 282;
        Bey.Text = ela.jfo.aiG();
        // 
        // BeS
        // 
        BeS.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeS.BackColor = Color.FromArgb(240, 245, 247);
        BeS.BorderStyle = BorderStyle.None;
        BeS.Font = new Font(ela.jfo.aq(), 9.2f);
        BeS.ForeColor = Color.FromArgb(74, 93, 102);
        BeS.Location = new Point(291, 200);
        BeS.Margin = new Padding(2, 0, 2, 0);
        BeS.Name = ela.jfo.ahR();
        BeS.ReadOnly = true;
        BeS.Size = new Size(355, 22);
        BeS.TabIndex = 88;
        // 
        // Bes
        // 
        Bes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Bes.BackColor = Color.FromArgb(240, 245, 247);
        Bes.BorderStyle = BorderStyle.None;
        Bes.Font = new Font(ela.jfo.aq(), 9.2f);
        Bes.ForeColor = Color.FromArgb(74, 93, 102);
        Bes.Location = new Point(290, 74);
        Bes.Margin = new Padding(2, 0, 2, 0);
        Bes.Name = ela.jfo.ahq();
        Bes.ReadOnly = true;
        Bes.Size = new Size(355, 22);
        Bes.TabIndex = 87;
        // 
        // BeT
        // 
        BeT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeT.BackColor = Color.FromArgb(240, 245, 247);
        BeT.BorderStyle = BorderStyle.None;
        BeT.Font = new Font(ela.jfo.aq(), 9.2f);
        BeT.ForeColor = Color.FromArgb(74, 93, 102);
        BeT.Location = new Point(291, 165);
        BeT.Margin = new Padding(2, 0, 2, 0);
        BeT.Name = ela.jfo.ahk();
        BeT.ReadOnly = true;
        BeT.Size = new Size(93, 22);
        BeT.TabIndex = 92;
        // 
        // Bet
        // 
        Bet.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Bet.AutoSize = true;
        Bet.BackColor = Color.Transparent;
        Bet.Font = new Font(ela.jfo.aq(), 9.2f);
        Bet.ForeColor = Color.FromArgb(26, 46, 53);
        Bet.Location = new Point(390, 167);
        Bet.Margin = new Padding(41, 0, 41, 0);
        Bet.Name = ela.jfo.ahj();
        Bet.Size = new Size(86, 22);
        Bet.TabIndex = 81;
        Bet.Text = ela.jfo.ahK();
        // 
        // BeU
        // 
        BeU.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeU.BackColor = Color.FromArgb(240, 245, 247);
        BeU.BorderStyle = BorderStyle.None;
        BeU.Font = new Font(ela.jfo.aq(), 9.2f);
        BeU.ForeColor = Color.FromArgb(74, 93, 102);
        BeU.Location = new Point(508, 165);
        BeU.Margin = new Padding(2, 0, 2, 0);
        BeU.Name = ela.jfo.ahJ();
        BeU.ReadOnly = true;
        BeU.Size = new Size(139, 22);
        BeU.TabIndex = 91;
        // 
        // Beu
        // 
        Beu.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Beu.AutoSize = true;
        Beu.BackColor = Color.Transparent;
        Beu.Font = new Font(ela.jfo.aq(), 9.2f);
        Beu.ForeColor = Color.FromArgb(26, 46, 53);
        Beu.Location = new Point(653, 167);
        Beu.Margin = new Padding(41, 0, 41, 0);
        Beu.Name = ela.jfo.ahp();
        Beu.Size = new Size(89, 22);
        Beu.TabIndex = 82;
        Beu.Text = ela.jfo.ahQ();
        // 
        // BeV
        // 
        BeV.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeV.BackColor = Color.FromArgb(240, 245, 247);
        BeV.BorderStyle = BorderStyle.None;
        BeV.Font = new Font(ela.jfo.aq(), 9.2f);
        BeV.ForeColor = Color.FromArgb(74, 93, 102);
        BeV.Location = new Point(290, 38);
        BeV.Margin = new Padding(2, 0, 2, 0);
        BeV.Name = ela.jfo.ahi();
        BeV.ReadOnly = true;
        BeV.Size = new Size(93, 22);
        BeV.TabIndex = 90;
        // 
        // Bev
        // 
        Bev.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Bev.AutoSize = true;
        Bev.BackColor = Color.Transparent;
        Bev.Font = new Font(ela.jfo.aq(), 9.2f);
        Bev.ForeColor = Color.FromArgb(26, 46, 53);
        Bev.Location = new Point(390, 40);
        Bev.Margin = new Padding(41, 0, 41, 0);
        Bev.Name = ela.jfo.ahh();
        Bev.Size = new Size(58, 22);
        Bev.TabIndex = 83;
        Bev.Text = ela.jfo.ahI();
        // 
        // BeW
        // 
        BeW.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeW.BackColor = Color.FromArgb(240, 245, 247);
        BeW.BorderStyle = BorderStyle.None;
        BeW.Font = new Font(ela.jfo.aq(), 9.2f);
        BeW.ForeColor = Color.FromArgb(74, 93, 102);
        BeW.Location = new Point(507, 36);
        BeW.Margin = new Padding(2, 0, 2, 0);
        BeW.Name = ela.jfo.ahH();
        BeW.ReadOnly = true;
        BeW.Size = new Size(139, 22);
        BeW.TabIndex = 89;
        // 
        // Bew
        // 
        Bew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Bew.AutoSize = true;
        Bew.BackColor = Color.Transparent;
        Bew.Font = new Font(ela.jfo.aq(), 9.2f);
        Bew.ForeColor = Color.FromArgb(26, 46, 53);
        Bew.Location = new Point(653, 38);
        Bew.Margin = new Padding(41, 0, 41, 0);
        Bew.Name = ela.jfo.aho();
        Bew.Size = new Size(61, 22);
        Bew.TabIndex = 84;
        Bew.Text = ela.jfo.ahP();
        // 
        // BeX
        // 
        BeX.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BeX.AutoSize = true;
        BeX.BackColor = Color.Transparent;
        BeX.Font = new Font(ela.jfo.aq(), 9.2f);
        BeX.ForeColor = Color.FromArgb(26, 46, 53);
        BeX.Location = new Point(653, 202);
        BeX.Margin = new Padding(41, 0, 41, 0);
        BeX.Name = ela.jfo.ahn();
        BeX.Size = new Size(94, 22);
        BeX.TabIndex = 85;
        BeX.Text = ela.jfo.ahO();
        // 
        // Bex
        // 
        Bex.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Bex.AutoSize = true;
        Bex.BackColor = Color.Transparent;
        Bex.Font = new Font(ela.jfo.aq(), 9.2f);
        Bex.ForeColor = Color.FromArgb(26, 46, 53);
        Bex.Location = new Point(653, 76);
        Bex.Margin = new Padding(41, 0, 41, 0);
        Bex.Name = ela.jfo.ahm();
        Bex.Size = new Size(66, 22);
        Bex.TabIndex = 86;
        Bex.Text = ela.jfo.Bmc();
        // 
        // BeR
        // 
        BeR.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        // The three bottom buttons sit at x 32, 142 and 252, each 100 wide, leaving 10-pixel gaps.
        // Anchored bottom-left, they stay in that corner of the panel as the form resizes.
        BeR.BackColor = Color.FromArgb(168, 203, 216);
        BeR.FlatAppearance.BorderSize = 0;
        BeR.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BeR.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BeR.FlatStyle = FlatStyle.Flat;
        BeR.Font = new Font(ela.jfo.aq(), 9.2f);
        BeR.ForeColor = Color.FromArgb(26, 46, 53);
        BeR.Location = new Point(142, 7);
        BeR.Margin = new Padding(41, 18, 41, 18);
        BeR.Name = ela.jfo.BmD();
        BeR.Size = new Size(100, 27);
        BeR.TabIndex = 1;
        BeR.Text = ela.jfo.aFK();
        BeR.UseVisualStyleBackColor = false;
        BeR.Click += a;
        // 
        // Beq
        // 
        Beq.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        Beq.BackColor = Color.FromArgb(168, 203, 216);
        // When the form is shown modally, clicking closes it with Cancel once handler b returns,
        // unless b sets the form's DialogResult back to None.
        Beq.DialogResult = DialogResult.Cancel;
        Beq.FlatAppearance.BorderSize = 0;
        Beq.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        Beq.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        Beq.FlatStyle = FlatStyle.Flat;
        Beq.Font = new Font(ela.jfo.aq(), 9.2f);
        Beq.ForeColor = Color.FromArgb(26, 46, 53);
        Beq.Location = new Point(32, 7);
        Beq.Margin = new Padding(41, 18, 41, 18);
        Beq.Name = ela.jfo.rU();
        Beq.Size = new Size(100, 27);
        Beq.TabIndex = 2;
        Beq.Text = ela.jfo.aFj();
        Beq.UseVisualStyleBackColor = false;
        Beq.Click += b;
        // 
        // BFl
        // 
        BFl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        BFl.BackColor = Color.FromArgb(168, 203, 216);
        BFl.FlatAppearance.BorderSize = 0;
        BFl.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        BFl.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        BFl.FlatStyle = FlatStyle.Flat;
        BFl.Font = new Font(ela.jfo.aq(), 9.2f);
        BFl.ForeColor = Color.FromArgb(26, 46, 53);
        BFl.Location = new Point(252, 7);
        BFl.Margin = new Padding(55, 18, 55, 18);
        BFl.Name = ela.jfo.Bkf();
        BFl.Size = new Size(100, 27);
        // TabIndex 0 inside the panel makes this the first of the three bottom buttons reached by
        // Tab.
        BFl.TabIndex = 0;
        BFl.Text = ela.jfo.BkG();
        BFl.UseVisualStyleBackColor = false;
        BFl.Click += B;
        // 
        // BFN
        // 
        BFN.BackColor = Color.FromArgb(235, 242, 244);
        BFN.Controls.Add(BFl);
        BFN.Controls.Add(Beq);
        BFN.Controls.Add(BeR);
        BFN.Dock = DockStyle.Bottom;
        BFN.Font = new Font(ela.jfo.aq(), 9.2f);
        BFN.ForeColor = Color.FromArgb(26, 46, 53);
        // Docking recomputes this position; 421 is 461 − 40.
        BFN.Location = new Point(0, 421);
        BFN.Name = ela.jfo.kL();
        BFN.Size = new Size(800, 40);
        BFN.TabIndex = 1;
        // 
        // FrmCheckPay
        // 
        AcceptButton = BFl;
        // Sizes and positions here are in 96-DPI pixels. The form rescales from this baseline only
        // under a DPI or font AutoScaleMode.
        AutoScaleDimensions = new SizeF(96F, 96F);
        ClientSize = new Size(800, 461);
        // Docking is resolved from the last-added control backwards. BFN is docked to the bottom
        // first, then Beo to the top, and BeP fills what remains. If BeP were added last, it would
        // fill the whole client area and the other two would overlap it.
        Controls.Add(BeP);
        Controls.Add(Beo);
        Controls.Add(BFN);
        Margin = new Padding(41, 18, 41, 18);
        // MinimumSize is the outer size including border and caption, so 816 × 500 exceeds the 800
        // × 461 client area. MinimumFormSize is given the same pair.
        MinimumFormSize = new Size(816, 500);
        MinimumSize = new Size(816, 500);
        Name = ela.jfo.Bmd();
        Text = ela.jfo.BmE();
        // A is raised before the form is first displayed, after every control above exists.
        Load += A;
        // ResumeLayout(false) re-enables layout without running it now. Only the two pages holding
        // auto-sized labels get an immediate PerformLayout; the rest is laid out when the form is
        // shown.
        BeP.ResumeLayout(false);
        Bep.ResumeLayout(false);
        Bep.PerformLayout();
        BeQ.ResumeLayout(false);
        ((ISupportInitialize)BFn).EndInit();
        Ber.ResumeLayout(false);
        Ber.PerformLayout();
        BFN.ResumeLayout(false);
        ResumeLayout(false);
    }
}
