using Belvivex;
using Belvivex.App.Forms.Common;

namespace Belvivex.App.Forms.acc
{
    public partial class FrmCostHelper : BaseForm
    {
        /// <summary>
        /// Detail and centre panels start hidden; layout resumes only after all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            txtCostTitle = new System.Windows.Forms.TextBox();
            btnSelectCost = new System.Windows.Forms.Button();
            lblNumber = new System.Windows.Forms.Label();
            txtNumber = new System.Windows.Forms.TextBox();
            lblCode = new System.Windows.Forms.Label();
            txtCode = new System.Windows.Forms.TextBox();
            btnClose = new System.Windows.Forms.Button();
            btnDelete = new System.Windows.Forms.Button();
            lblDescription = new System.Windows.Forms.Label();
            txtDescription = new System.Windows.Forms.TextBox();
            btnCalendar = new System.Windows.Forms.Button();
            txtDate = new System.Windows.Forms.MaskedTextBox();
            txtNarration = new System.Windows.Forms.TextBox();
            btnSave = new System.Windows.Forms.Button();
            btnSelectNarration = new System.Windows.Forms.Button();
            btnSelectSecondAccount = new System.Windows.Forms.Button();
            txtSecondAccountName = new System.Windows.Forms.TextBox();
            btnSelectFirstAccount = new System.Windows.Forms.Button();
            txtFirstAccountName = new System.Windows.Forms.TextBox();
            txtSecondAccountCode = new System.Windows.Forms.TextBox();
            txtFirstAccountCode = new System.Windows.Forms.TextBox();
            lblHeader = new System.Windows.Forms.Label();
            chkFirstDebit = new System.Windows.Forms.CheckBox();
            chkFirstCredit = new System.Windows.Forms.CheckBox();
            chkSecondCredit = new System.Windows.Forms.CheckBox();
            chkSecondDebit = new System.Windows.Forms.CheckBox();
            pnlDetail = new System.Windows.Forms.Panel();
            txtDetailCode = new System.Windows.Forms.TextBox();
            btnSelectDetail = new System.Windows.Forms.Button();
            txtDetailName = new System.Windows.Forms.TextBox();
            txtReference = new System.Windows.Forms.TextBox();
            lblReference = new System.Windows.Forms.Label();
            pnlReference = new System.Windows.Forms.Panel();
            lblReferenceInfo = new System.Windows.Forms.Label();
            txtCenterName = new System.Windows.Forms.TextBox();
            btnSelectCenter = new System.Windows.Forms.Button();
            txtCenterCode = new System.Windows.Forms.TextBox();
            pnlCenter = new System.Windows.Forms.Panel();
            txtTotal = new System.Windows.Forms.TextBox();
            lblTotal = new System.Windows.Forms.Label();
            pnlDetail.SuspendLayout();
            pnlReference.SuspendLayout();
            pnlCenter.SuspendLayout();
            SuspendLayout();
            // 
            // txtCostTitle
            // 
            txtCostTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtCostTitle.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCostTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCostTitle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtCostTitle.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCostTitle.Location = new System.Drawing.Point(161, 51);
            txtCostTitle.Name = ela.jfo.BOM();
            txtCostTitle.ReadOnly = true;
            txtCostTitle.Size = new System.Drawing.Size(276, 22);
            txtCostTitle.TabIndex = 1;
            txtCostTitle.Text = ela.jfo.ajL();
            // 
            // btnSelectCost
            // 
            btnSelectCost.BackColor = System.Drawing.Color.Transparent;
            btnSelectCost.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnSelectCost.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectCost.FlatAppearance.BorderSize = 0;
            btnSelectCost.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectCost.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectCost.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectCost.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectCost.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectCost.Location = new System.Drawing.Point(58, 50);
            btnSelectCost.Name = ela.jfo.BOm();
            btnSelectCost.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectCost.Size = new System.Drawing.Size(97, 27);
            btnSelectCost.TabIndex = 0;
            btnSelectCost.Text = ela.jfo.ajL();
            btnSelectCost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectCost.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSelectCost.UseVisualStyleBackColor = false;
            // 
            // lblNumber
            // 
            lblNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblNumber.AutoSize = true;
            lblNumber.BackColor = System.Drawing.Color.Transparent;
            lblNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblNumber.Location = new System.Drawing.Point(547, 45);
            lblNumber.Name = ela.jfo.rq();
            lblNumber.Size = new System.Drawing.Size(63, 22);
            lblNumber.TabIndex = 150;
            lblNumber.Text = ela.jfo.aji();
            // 
            // txtNumber
            // 
            txtNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtNumber.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtNumber.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtNumber.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtNumber.Location = new System.Drawing.Point(623, 45);
            txtNumber.Name = ela.jfo.aid();
            txtNumber.Size = new System.Drawing.Size(79, 22);
            txtNumber.TabIndex = 17;
            txtNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCode
            // 
            lblCode.AutoSize = true;
            lblCode.BackColor = System.Drawing.Color.Transparent;
            lblCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblCode.Location = new System.Drawing.Point(94, 81);
            lblCode.Name = ela.jfo.adZ();
            lblCode.Size = new System.Drawing.Size(58, 22);
            lblCode.TabIndex = 218;
            lblCode.Text = ela.jfo.aPs();
            // 
            // txtCode
            // 
            txtCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtCode.Location = new System.Drawing.Point(161, 81);
            txtCode.Name = ela.jfo.aqe();
            txtCode.Size = new System.Drawing.Size(144, 22);
            txtCode.TabIndex = 1;
            // 
            // btnClose
            // 
            btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnClose.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClose.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnClose.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnClose.Location = new System.Drawing.Point(604, 423);
            btnClose.Name = ela.jfo.Xh();
            btnClose.Size = new System.Drawing.Size(98, 27);
            btnClose.TabIndex = 14;
            btnClose.Text = ela.jfo.sH();
            btnClose.UseVisualStyleBackColor = false;
            // 
            // btnDelete
            // 
            btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnDelete.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnDelete.FlatAppearance.BorderSize = 0;
            btnDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDelete.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDelete.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDelete.Location = new System.Drawing.Point(495, 423);
            btnDelete.Name = ela.jfo.lU();
            btnDelete.Size = new System.Drawing.Size(98, 27);
            btnDelete.TabIndex = 13;
            btnDelete.Text = ela.jfo.aaP();
            btnDelete.UseVisualStyleBackColor = false;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = System.Drawing.Color.Transparent;
            lblDescription.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblDescription.Location = new System.Drawing.Point(93, 344);
            lblDescription.Name = ela.jfo.aEA();
            lblDescription.Size = new System.Drawing.Size(58, 22);
            lblDescription.TabIndex = 224;
            lblDescription.Text = ela.jfo.ajC();
            // 
            // txtDescription
            // 
            txtDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtDescription.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDescription.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDescription.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDescription.Location = new System.Drawing.Point(161, 344);
            txtDescription.Multiline = true;
            txtDescription.Name = ela.jfo.aar();
            txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtDescription.Size = new System.Drawing.Size(541, 67);
            txtDescription.TabIndex = 11;
            // 
            // btnCalendar
            // 
            btnCalendar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnCalendar.BackColor = System.Drawing.Color.Transparent;
            btnCalendar.BackgroundImage = Belvivex.App.Properties.Resources.Calendar24x24;
            btnCalendar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnCalendar.FlatAppearance.BorderSize = 0;
            btnCalendar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnCalendar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnCalendar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCalendar.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnCalendar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnCalendar.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            btnCalendar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnCalendar.Location = new System.Drawing.Point(557, 14);
            btnCalendar.Margin = new System.Windows.Forms.Padding(0);
            btnCalendar.Name = ela.jfo.BOP();
            btnCalendar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnCalendar.Size = new System.Drawing.Size(62, 27);
            btnCalendar.TabIndex = 15;
            btnCalendar.Text = ela.jfo.vg();
            btnCalendar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCalendar.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnCalendar.UseVisualStyleBackColor = false;
            // 
            // txtDate
            // 
            txtDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDate.Location = new System.Drawing.Point(623, 15);
            txtDate.Mask = ela.jfo.ll();
            txtDate.Name = ela.jfo.BEM();
            txtDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtDate.Size = new System.Drawing.Size(79, 22);
            txtDate.TabIndex = 16;
            txtDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtNarration
            // 
            txtNarration.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtNarration.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtNarration.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtNarration.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtNarration.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtNarration.Location = new System.Drawing.Point(161, 313);
            txtNarration.Name = ela.jfo.aPv();
            txtNarration.Size = new System.Drawing.Size(541, 22);
            txtNarration.TabIndex = 10;
            // 
            // btnSave
            // 
            btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSave.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSave.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSave.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSave.Location = new System.Drawing.Point(386, 423);
            btnSave.Name = ela.jfo.BOr();
            btnSave.Size = new System.Drawing.Size(98, 27);
            btnSave.TabIndex = 12;
            btnSave.Text = ela.jfo.BkG();
            btnSave.UseVisualStyleBackColor = false;
            // 
            // btnSelectNarration
            // 
            btnSelectNarration.BackColor = System.Drawing.Color.Transparent;
            btnSelectNarration.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnSelectNarration.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectNarration.FlatAppearance.BorderSize = 0;
            btnSelectNarration.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectNarration.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectNarration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectNarration.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectNarration.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectNarration.Location = new System.Drawing.Point(83, 312);
            btnSelectNarration.Margin = new System.Windows.Forms.Padding(0);
            btnSelectNarration.Name = ela.jfo.BOS();
            btnSelectNarration.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectNarration.Size = new System.Drawing.Size(72, 27);
            btnSelectNarration.TabIndex = 9;
            btnSelectNarration.TabStop = false;
            btnSelectNarration.Text = ela.jfo.aPw();
            btnSelectNarration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectNarration.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSelectNarration.UseVisualStyleBackColor = false;
            // 
            // btnSelectSecondAccount
            // 
            btnSelectSecondAccount.BackColor = System.Drawing.Color.Transparent;
            btnSelectSecondAccount.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnSelectSecondAccount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectSecondAccount.FlatAppearance.BorderSize = 0;
            btnSelectSecondAccount.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectSecondAccount.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectSecondAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectSecondAccount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectSecondAccount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectSecondAccount.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnSelectSecondAccount.Location = new System.Drawing.Point(33, 280);
            btnSelectSecondAccount.Name = ela.jfo.BOs();
            btnSelectSecondAccount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectSecondAccount.Size = new System.Drawing.Size(122, 27);
            btnSelectSecondAccount.TabIndex = 7;
            btnSelectSecondAccount.Text = ela.jfo.Bns();
            btnSelectSecondAccount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectSecondAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSelectSecondAccount.UseVisualStyleBackColor = false;
            // 
            // txtSecondAccountName
            // 
            txtSecondAccountName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtSecondAccountName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtSecondAccountName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtSecondAccountName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtSecondAccountName.Location = new System.Drawing.Point(251, 281);
            txtSecondAccountName.Name = ela.jfo.BOT();
            txtSecondAccountName.ReadOnly = true;
            txtSecondAccountName.Size = new System.Drawing.Size(303, 22);
            txtSecondAccountName.TabIndex = 229;
            // 
            // btnSelectFirstAccount
            // 
            btnSelectFirstAccount.BackColor = System.Drawing.Color.Transparent;
            btnSelectFirstAccount.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnSelectFirstAccount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectFirstAccount.FlatAppearance.BorderSize = 0;
            btnSelectFirstAccount.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectFirstAccount.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectFirstAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectFirstAccount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectFirstAccount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectFirstAccount.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnSelectFirstAccount.Location = new System.Drawing.Point(33, 247);
            btnSelectFirstAccount.Name = ela.jfo.BOt();
            btnSelectFirstAccount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectFirstAccount.Size = new System.Drawing.Size(122, 27);
            btnSelectFirstAccount.TabIndex = 5;
            btnSelectFirstAccount.Text = ela.jfo.BNO();
            btnSelectFirstAccount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectFirstAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSelectFirstAccount.UseVisualStyleBackColor = false;
            // 
            // txtFirstAccountName
            // 
            txtFirstAccountName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtFirstAccountName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtFirstAccountName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtFirstAccountName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtFirstAccountName.Location = new System.Drawing.Point(251, 248);
            txtFirstAccountName.Name = ela.jfo.BOU();
            txtFirstAccountName.ReadOnly = true;
            txtFirstAccountName.Size = new System.Drawing.Size(303, 22);
            txtFirstAccountName.TabIndex = 227;
            // 
            // txtSecondAccountCode
            // 
            txtSecondAccountCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtSecondAccountCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtSecondAccountCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtSecondAccountCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtSecondAccountCode.Location = new System.Drawing.Point(161, 281);
            txtSecondAccountCode.Name = ela.jfo.BOu();
            txtSecondAccountCode.Size = new System.Drawing.Size(84, 22);
            txtSecondAccountCode.TabIndex = 8;
            // 
            // txtFirstAccountCode
            // 
            txtFirstAccountCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtFirstAccountCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtFirstAccountCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtFirstAccountCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtFirstAccountCode.Location = new System.Drawing.Point(161, 248);
            txtFirstAccountCode.Name = ela.jfo.BOV();
            txtFirstAccountCode.Size = new System.Drawing.Size(84, 22);
            txtFirstAccountCode.TabIndex = 6;
            // 
            // lblHeader
            // 
            lblHeader.AutoSize = true;
            lblHeader.BackColor = System.Drawing.Color.Transparent;
            lblHeader.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblHeader.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblHeader.Location = new System.Drawing.Point(12, 12);
            lblHeader.Name = ela.jfo.BOv();
            lblHeader.Padding = new System.Windows.Forms.Padding(4);
            lblHeader.Size = new System.Drawing.Size(60, 30);
            lblHeader.TabIndex = 233;
            lblHeader.Text = ela.jfo.ajL();
            lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkFirstDebit
            // 
            chkFirstDebit.AutoSize = true;
            chkFirstDebit.BackColor = System.Drawing.Color.Transparent;
            chkFirstDebit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkFirstDebit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkFirstDebit.Location = new System.Drawing.Point(560, 249);
            chkFirstDebit.Name = ela.jfo.BOW();
            chkFirstDebit.Size = new System.Drawing.Size(63, 26);
            chkFirstDebit.TabIndex = 234;
            chkFirstDebit.Text = ela.jfo.b();
            chkFirstDebit.UseVisualStyleBackColor = false;
            // 
            // chkFirstCredit
            // 
            chkFirstCredit.AutoSize = true;
            chkFirstCredit.BackColor = System.Drawing.Color.Transparent;
            chkFirstCredit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkFirstCredit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkFirstCredit.Location = new System.Drawing.Point(635, 249);
            chkFirstCredit.Name = ela.jfo.BOw();
            chkFirstCredit.Size = new System.Drawing.Size(70, 26);
            chkFirstCredit.TabIndex = 235;
            chkFirstCredit.Text = ela.jfo.C();
            chkFirstCredit.UseVisualStyleBackColor = false;
            // 
            // chkSecondCredit
            // 
            chkSecondCredit.AutoSize = true;
            chkSecondCredit.BackColor = System.Drawing.Color.Transparent;
            chkSecondCredit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkSecondCredit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkSecondCredit.Location = new System.Drawing.Point(635, 282);
            chkSecondCredit.Name = ela.jfo.BOX();
            chkSecondCredit.Size = new System.Drawing.Size(70, 26);
            chkSecondCredit.TabIndex = 237;
            chkSecondCredit.Text = ela.jfo.C();
            chkSecondCredit.UseVisualStyleBackColor = false;
            // 
            // chkSecondDebit
            // 
            chkSecondDebit.AutoSize = true;
            chkSecondDebit.BackColor = System.Drawing.Color.Transparent;
            chkSecondDebit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkSecondDebit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkSecondDebit.Location = new System.Drawing.Point(560, 282);
            chkSecondDebit.Name = ela.jfo.BOx();
            chkSecondDebit.Size = new System.Drawing.Size(63, 26);
            chkSecondDebit.TabIndex = 236;
            chkSecondDebit.Text = ela.jfo.b();
            chkSecondDebit.UseVisualStyleBackColor = false;
            // 
            // pnlDetail
            // 
            pnlDetail.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            pnlDetail.Controls.Add(txtDetailCode);
            pnlDetail.Controls.Add(btnSelectDetail);
            pnlDetail.Controls.Add(txtDetailName);
            pnlDetail.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            pnlDetail.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlDetail.Location = new System.Drawing.Point(3, 172);
            pnlDetail.Name = ela.jfo.Boe();
            pnlDetail.RightToLeft = System.Windows.Forms.RightToLeft.No;
            pnlDetail.Size = new System.Drawing.Size(708, 36);
            pnlDetail.TabIndex = 3;
            pnlDetail.Visible = false;
            // 
            // txtDetailCode
            // 
            txtDetailCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtDetailCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDetailCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDetailCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDetailCode.Location = new System.Drawing.Point(466, 7);
            txtDetailCode.Name = ela.jfo.BoF();
            txtDetailCode.Size = new System.Drawing.Size(84, 22);
            txtDetailCode.TabIndex = 1;
            txtDetailCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnSelectDetail
            // 
            btnSelectDetail.BackColor = System.Drawing.Color.Transparent;
            btnSelectDetail.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnSelectDetail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectDetail.FlatAppearance.BorderColor = System.Drawing.Color.White;
            btnSelectDetail.FlatAppearance.BorderSize = 0;
            btnSelectDetail.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectDetail.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectDetail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectDetail.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectDetail.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectDetail.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnSelectDetail.Location = new System.Drawing.Point(553, 6);
            btnSelectDetail.Name = ela.jfo.Bof();
            btnSelectDetail.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectDetail.Size = new System.Drawing.Size(152, 27);
            btnSelectDetail.TabIndex = 0;
            btnSelectDetail.Text = ela.jfo.BoG();
            btnSelectDetail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectDetail.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSelectDetail.UseVisualStyleBackColor = false;
            // 
            // txtDetailName
            // 
            txtDetailName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtDetailName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDetailName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDetailName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtDetailName.Location = new System.Drawing.Point(6, 7);
            txtDetailName.Name = ela.jfo.Bog();
            txtDetailName.ReadOnly = true;
            txtDetailName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            txtDetailName.Size = new System.Drawing.Size(451, 22);
            txtDetailName.TabIndex = 2;
            // 
            // txtReference
            // 
            txtReference.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtReference.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtReference.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtReference.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtReference.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtReference.Location = new System.Drawing.Point(403, 2);
            txtReference.Name = ela.jfo.BoH();
            txtReference.Size = new System.Drawing.Size(144, 22);
            txtReference.TabIndex = 0;
            txtReference.Visible = false;
            // 
            // lblReference
            // 
            lblReference.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblReference.AutoSize = true;
            lblReference.BackColor = System.Drawing.Color.Transparent;
            lblReference.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblReference.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblReference.Location = new System.Drawing.Point(556, 2);
            lblReference.Name = ela.jfo.rr();
            lblReference.Size = new System.Drawing.Size(70, 22);
            lblReference.TabIndex = 240;
            lblReference.Text = ela.jfo.vi();
            // 
            // pnlReference
            // 
            pnlReference.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            pnlReference.Controls.Add(lblReferenceInfo);
            pnlReference.Controls.Add(txtReference);
            pnlReference.Controls.Add(lblReference);
            pnlReference.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            pnlReference.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlReference.Location = new System.Drawing.Point(78, 110);
            pnlReference.Name = ela.jfo.Boh();
            pnlReference.Size = new System.Drawing.Size(630, 27);
            pnlReference.TabIndex = 2;
            // 
            // lblReferenceInfo
            // 
            lblReferenceInfo.BackColor = System.Drawing.Color.Transparent;
            lblReferenceInfo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblReferenceInfo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblReferenceInfo.Location = new System.Drawing.Point(6, 2);
            lblReferenceInfo.Name = ela.jfo.BoI();
            lblReferenceInfo.Size = new System.Drawing.Size(391, 20);
            lblReferenceInfo.TabIndex = 242;
            lblReferenceInfo.Text = ela.jfo.Boi();
            // 
            // txtCenterName
            // 
            txtCenterName.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtCenterName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCenterName.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtCenterName.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtCenterName.Location = new System.Drawing.Point(6, 7);
            txtCenterName.Name = ela.jfo.BON();
            txtCenterName.ReadOnly = true;
            txtCenterName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            txtCenterName.Size = new System.Drawing.Size(451, 22);
            txtCenterName.TabIndex = 2;
            // 
            // btnSelectCenter
            // 
            btnSelectCenter.BackColor = System.Drawing.Color.Transparent;
            btnSelectCenter.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnSelectCenter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectCenter.FlatAppearance.BorderColor = System.Drawing.Color.White;
            btnSelectCenter.FlatAppearance.BorderSize = 0;
            btnSelectCenter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectCenter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectCenter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectCenter.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectCenter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectCenter.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnSelectCenter.Location = new System.Drawing.Point(553, 6);
            btnSelectCenter.Name = ela.jfo.BOO();
            btnSelectCenter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectCenter.Size = new System.Drawing.Size(152, 27);
            btnSelectCenter.TabIndex = 0;
            btnSelectCenter.Text = ela.jfo.C();
            btnSelectCenter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectCenter.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSelectCenter.UseVisualStyleBackColor = false;
            // 
            // txtCenterCode
            // 
            txtCenterCode.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtCenterCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtCenterCode.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtCenterCode.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtCenterCode.Location = new System.Drawing.Point(466, 7);
            txtCenterCode.Name = ela.jfo.BOR();
            txtCenterCode.Size = new System.Drawing.Size(84, 22);
            txtCenterCode.TabIndex = 1;
            txtCenterCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pnlCenter
            // 
            pnlCenter.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            pnlCenter.Controls.Add(txtCenterCode);
            pnlCenter.Controls.Add(btnSelectCenter);
            pnlCenter.Controls.Add(txtCenterName);
            pnlCenter.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            pnlCenter.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlCenter.Location = new System.Drawing.Point(3, 208);
            pnlCenter.Name = ela.jfo.BOq();
            pnlCenter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            pnlCenter.Size = new System.Drawing.Size(708, 36);
            pnlCenter.TabIndex = 4;
            pnlCenter.Visible = false;
            // 
            // txtTotal
            // 
            txtTotal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtTotal.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtTotal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtTotal.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtTotal.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtTotal.Location = new System.Drawing.Point(161, 143);
            txtTotal.Name = ela.jfo.ajO();
            txtTotal.ReadOnly = true;
            txtTotal.Size = new System.Drawing.Size(144, 22);
            txtTotal.TabIndex = 242;
            // 
            // lblTotal
            // 
            lblTotal.AutoSize = true;
            lblTotal.BackColor = System.Drawing.Color.Transparent;
            lblTotal.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblTotal.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblTotal.Location = new System.Drawing.Point(101, 143);
            lblTotal.Name = ela.jfo.wp();
            lblTotal.Size = new System.Drawing.Size(52, 22);
            lblTotal.TabIndex = 243;
            lblTotal.Text = ela.jfo.wa();
            // 
            // FrmCostHelper
            // 
            AcceptButton = btnSave;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(717, 461);
            Controls.Add(txtTotal);
            Controls.Add(lblTotal);
            Controls.Add(pnlReference);
            Controls.Add(pnlDetail);
            Controls.Add(chkSecondCredit);
            Controls.Add(chkSecondDebit);
            Controls.Add(chkFirstCredit);
            Controls.Add(chkFirstDebit);
            Controls.Add(lblHeader);
            Controls.Add(txtSecondAccountCode);
            Controls.Add(txtFirstAccountCode);
            Controls.Add(btnSelectSecondAccount);
            Controls.Add(txtSecondAccountName);
            Controls.Add(btnSelectFirstAccount);
            Controls.Add(txtFirstAccountName);
            Controls.Add(btnSelectNarration);
            Controls.Add(btnSave);
            Controls.Add(pnlCenter);
            Controls.Add(btnCalendar);
            Controls.Add(txtDate);
            Controls.Add(btnClose);
            Controls.Add(btnDelete);
            Controls.Add(txtNarration);
            Controls.Add(txtDescription);
            Controls.Add(txtCode);
            Controls.Add(txtCostTitle);
            Controls.Add(txtNumber);
            Controls.Add(lblDescription);
            Controls.Add(lblCode);
            Controls.Add(btnSelectCost);
            Controls.Add(lblNumber);
            Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            MinimumFormSize = new System.Drawing.Size(730, 500);
            MinimumSize = new System.Drawing.Size(730, 500);
            Name = ela.jfo.BoJ();
            Text = ela.jfo.BOy();
            pnlDetail.ResumeLayout(false);
            pnlReference.ResumeLayout(false);
            pnlReference.PerformLayout();
            pnlCenter.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
