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
            txtDepartmentIdSelected = new System.Windows.Forms.TextBox();
            btnExportToExcelFile = new System.Windows.Forms.Button();
            lblDocNo = new System.Windows.Forms.Label();
            txtDocNo = new System.Windows.Forms.TextBox();
            lblNetTotal = new System.Windows.Forms.Label();
            txtNetTotal = new System.Windows.Forms.TextBox();
            btnCancel = new System.Windows.Forms.Button();
            btnDocNo = new System.Windows.Forms.Button();
            lblDescription = new System.Windows.Forms.Label();
            txtDescription = new System.Windows.Forms.TextBox();
            btcChangeDocDate = new System.Windows.Forms.Button();
            txtDocDate = new System.Windows.Forms.MaskedTextBox();
            txtMoreExplanations = new System.Windows.Forms.TextBox();
            btnSelectProject = new System.Windows.Forms.Button();
            btnClear = new System.Windows.Forms.Button();
            btnDepartmentTitle = new System.Windows.Forms.Button();
            txtProjectTitle = new System.Windows.Forms.TextBox();
            btnSelectDocType = new System.Windows.Forms.Button();
            txtFloatAccountTitle = new System.Windows.Forms.TextBox();
            txtFloatAccountIdSelected = new System.Windows.Forms.TextBox();
            txtDocTypeIdSelected = new System.Windows.Forms.TextBox();
            lblExpenseDebit = new System.Windows.Forms.Label();
            chkExpenseDebitOnTotalDoc = new System.Windows.Forms.CheckBox();
            chkExpenseDebitOnIndividual = new System.Windows.Forms.CheckBox();
            chkVatAccountDebitOnCost = new System.Windows.Forms.CheckBox();
            chkVatAccountDebitOnCredit = new System.Windows.Forms.CheckBox();
            pnlExpenseLoader = new System.Windows.Forms.Panel();
            txtProjectIdSelected = new System.Windows.Forms.TextBox();
            btnDeleteCost = new System.Windows.Forms.Button();
            txtDepartmentTitle = new System.Windows.Forms.TextBox();
            txtTax = new System.Windows.Forms.TextBox();
            lblTax = new System.Windows.Forms.Label();
            pnlVatAccount = new System.Windows.Forms.Panel();
            lblDocType = new System.Windows.Forms.Label();
            txtDocTypeTitle = new System.Windows.Forms.TextBox();
            btnLoadExpense = new System.Windows.Forms.Button();
            txtExpenseTitle = new System.Windows.Forms.TextBox();
            pnlDepartmentDebitOnCredit = new System.Windows.Forms.Panel();
            txtBillSum = new System.Windows.Forms.TextBox();
            lblBillSum = new System.Windows.Forms.Label();
            pnlExpenseLoader.SuspendLayout();
            pnlVatAccount.SuspendLayout();
            pnlDepartmentDebitOnCredit.SuspendLayout();
            SuspendLayout();
            // 
            // txtDepartmentIdSelected
            // 
            txtDepartmentIdSelected.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtDepartmentIdSelected.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtDepartmentIdSelected.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDepartmentIdSelected.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDepartmentIdSelected.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtDepartmentIdSelected.Location = new System.Drawing.Point(161, 51);
            txtDepartmentIdSelected.Name = ela.jfo.BOM();
            txtDepartmentIdSelected.ReadOnly = true;
            txtDepartmentIdSelected.Size = new System.Drawing.Size(276, 22);
            txtDepartmentIdSelected.TabIndex = 1;
            txtDepartmentIdSelected.Text = ela.jfo.ajL();
            // 
            // btnExportToExcelFile
            // 
            btnExportToExcelFile.BackColor = System.Drawing.Color.Transparent;
            btnExportToExcelFile.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnExportToExcelFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnExportToExcelFile.FlatAppearance.BorderSize = 0;
            btnExportToExcelFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnExportToExcelFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnExportToExcelFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnExportToExcelFile.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnExportToExcelFile.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnExportToExcelFile.Location = new System.Drawing.Point(58, 50);
            btnExportToExcelFile.Name = ela.jfo.BOm();
            btnExportToExcelFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnExportToExcelFile.Size = new System.Drawing.Size(97, 27);
            btnExportToExcelFile.TabIndex = 0;
            btnExportToExcelFile.Text = ela.jfo.ajL();
            btnExportToExcelFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnExportToExcelFile.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnExportToExcelFile.UseVisualStyleBackColor = false;
            // 
            // lblDocNo
            // 
            lblDocNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblDocNo.AutoSize = true;
            lblDocNo.BackColor = System.Drawing.Color.Transparent;
            lblDocNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblDocNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblDocNo.Location = new System.Drawing.Point(547, 45);
            lblDocNo.Name = ela.jfo.rq();
            lblDocNo.Size = new System.Drawing.Size(63, 22);
            lblDocNo.TabIndex = 150;
            lblDocNo.Text = ela.jfo.aji();
            // 
            // txtDocNo
            // 
            txtDocNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtDocNo.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtDocNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDocNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDocNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDocNo.Location = new System.Drawing.Point(623, 45);
            txtDocNo.Name = ela.jfo.aid();
            txtDocNo.Size = new System.Drawing.Size(79, 22);
            txtDocNo.TabIndex = 17;
            txtDocNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblNetTotal
            // 
            lblNetTotal.AutoSize = true;
            lblNetTotal.BackColor = System.Drawing.Color.Transparent;
            lblNetTotal.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblNetTotal.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblNetTotal.Location = new System.Drawing.Point(94, 81);
            lblNetTotal.Name = ela.jfo.adZ();
            lblNetTotal.Size = new System.Drawing.Size(58, 22);
            lblNetTotal.TabIndex = 218;
            lblNetTotal.Text = ela.jfo.aPs();
            // 
            // txtNetTotal
            // 
            txtNetTotal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtNetTotal.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtNetTotal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtNetTotal.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtNetTotal.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtNetTotal.Location = new System.Drawing.Point(161, 81);
            txtNetTotal.Name = ela.jfo.aqe();
            txtNetTotal.Size = new System.Drawing.Size(144, 22);
            txtNetTotal.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCancel.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnCancel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnCancel.Location = new System.Drawing.Point(604, 423);
            btnCancel.Name = ela.jfo.Xh();
            btnCancel.Size = new System.Drawing.Size(98, 27);
            btnCancel.TabIndex = 14;
            btnCancel.Text = ela.jfo.sH();
            btnCancel.UseVisualStyleBackColor = false;
            // 
            // btnDocNo
            // 
            btnDocNo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnDocNo.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnDocNo.FlatAppearance.BorderSize = 0;
            btnDocNo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDocNo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDocNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDocNo.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDocNo.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDocNo.Location = new System.Drawing.Point(495, 423);
            btnDocNo.Name = ela.jfo.lU();
            btnDocNo.Size = new System.Drawing.Size(98, 27);
            btnDocNo.TabIndex = 13;
            btnDocNo.Text = ela.jfo.aaP();
            btnDocNo.UseVisualStyleBackColor = false;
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
            // btcChangeDocDate
            // 
            btcChangeDocDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btcChangeDocDate.BackColor = System.Drawing.Color.Transparent;
            btcChangeDocDate.BackgroundImage = Belvivex.App.Properties.Resources.Calendar24x24;
            btcChangeDocDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btcChangeDocDate.FlatAppearance.BorderSize = 0;
            btcChangeDocDate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btcChangeDocDate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btcChangeDocDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btcChangeDocDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btcChangeDocDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btcChangeDocDate.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            btcChangeDocDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btcChangeDocDate.Location = new System.Drawing.Point(557, 14);
            btcChangeDocDate.Margin = new System.Windows.Forms.Padding(0);
            btcChangeDocDate.Name = ela.jfo.BOP();
            btcChangeDocDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btcChangeDocDate.Size = new System.Drawing.Size(62, 27);
            btcChangeDocDate.TabIndex = 15;
            btcChangeDocDate.Text = ela.jfo.vg();
            btcChangeDocDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btcChangeDocDate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btcChangeDocDate.UseVisualStyleBackColor = false;
            // 
            // txtDocDate
            // 
            txtDocDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtDocDate.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtDocDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDocDate.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDocDate.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDocDate.Location = new System.Drawing.Point(623, 15);
            txtDocDate.Mask = ela.jfo.ll();
            txtDocDate.Name = ela.jfo.BEM();
            txtDocDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtDocDate.Size = new System.Drawing.Size(79, 22);
            txtDocDate.TabIndex = 16;
            txtDocDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtMoreExplanations
            // 
            txtMoreExplanations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtMoreExplanations.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtMoreExplanations.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtMoreExplanations.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtMoreExplanations.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtMoreExplanations.Location = new System.Drawing.Point(161, 313);
            txtMoreExplanations.Name = ela.jfo.aPv();
            txtMoreExplanations.Size = new System.Drawing.Size(541, 22);
            txtMoreExplanations.TabIndex = 10;
            // 
            // btnSelectProject
            // 
            btnSelectProject.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSelectProject.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            btnSelectProject.FlatAppearance.BorderSize = 0;
            btnSelectProject.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectProject.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectProject.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectProject.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectProject.Location = new System.Drawing.Point(386, 423);
            btnSelectProject.Name = ela.jfo.BOr();
            btnSelectProject.Size = new System.Drawing.Size(98, 27);
            btnSelectProject.TabIndex = 12;
            btnSelectProject.Text = ela.jfo.BkG();
            btnSelectProject.UseVisualStyleBackColor = false;
            // 
            // btnClear
            // 
            btnClear.BackColor = System.Drawing.Color.Transparent;
            btnClear.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnClear.FlatAppearance.BorderSize = 0;
            btnClear.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnClear.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClear.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnClear.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnClear.Location = new System.Drawing.Point(83, 312);
            btnClear.Margin = new System.Windows.Forms.Padding(0);
            btnClear.Name = ela.jfo.BOS();
            btnClear.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnClear.Size = new System.Drawing.Size(72, 27);
            btnClear.TabIndex = 9;
            btnClear.TabStop = false;
            btnClear.Text = ela.jfo.aPw();
            btnClear.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnClear.UseVisualStyleBackColor = false;
            // 
            // btnDepartmentTitle
            // 
            btnDepartmentTitle.BackColor = System.Drawing.Color.Transparent;
            btnDepartmentTitle.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnDepartmentTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnDepartmentTitle.FlatAppearance.BorderSize = 0;
            btnDepartmentTitle.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDepartmentTitle.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDepartmentTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDepartmentTitle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDepartmentTitle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDepartmentTitle.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnDepartmentTitle.Location = new System.Drawing.Point(33, 280);
            btnDepartmentTitle.Name = ela.jfo.BOs();
            btnDepartmentTitle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnDepartmentTitle.Size = new System.Drawing.Size(122, 27);
            btnDepartmentTitle.TabIndex = 7;
            btnDepartmentTitle.Text = ela.jfo.Bns();
            btnDepartmentTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDepartmentTitle.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnDepartmentTitle.UseVisualStyleBackColor = false;
            // 
            // txtProjectTitle
            // 
            txtProjectTitle.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtProjectTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtProjectTitle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtProjectTitle.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtProjectTitle.Location = new System.Drawing.Point(251, 281);
            txtProjectTitle.Name = ela.jfo.BOT();
            txtProjectTitle.ReadOnly = true;
            txtProjectTitle.Size = new System.Drawing.Size(303, 22);
            txtProjectTitle.TabIndex = 229;
            // 
            // btnSelectDocType
            // 
            btnSelectDocType.BackColor = System.Drawing.Color.Transparent;
            btnSelectDocType.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnSelectDocType.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnSelectDocType.FlatAppearance.BorderSize = 0;
            btnSelectDocType.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnSelectDocType.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnSelectDocType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectDocType.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnSelectDocType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnSelectDocType.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnSelectDocType.Location = new System.Drawing.Point(33, 247);
            btnSelectDocType.Name = ela.jfo.BOt();
            btnSelectDocType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnSelectDocType.Size = new System.Drawing.Size(122, 27);
            btnSelectDocType.TabIndex = 5;
            btnSelectDocType.Text = ela.jfo.BNO();
            btnSelectDocType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSelectDocType.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnSelectDocType.UseVisualStyleBackColor = false;
            // 
            // txtFloatAccountTitle
            // 
            txtFloatAccountTitle.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtFloatAccountTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtFloatAccountTitle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtFloatAccountTitle.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtFloatAccountTitle.Location = new System.Drawing.Point(251, 248);
            txtFloatAccountTitle.Name = ela.jfo.BOU();
            txtFloatAccountTitle.ReadOnly = true;
            txtFloatAccountTitle.Size = new System.Drawing.Size(303, 22);
            txtFloatAccountTitle.TabIndex = 227;
            // 
            // txtFloatAccountIdSelected
            // 
            txtFloatAccountIdSelected.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtFloatAccountIdSelected.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtFloatAccountIdSelected.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtFloatAccountIdSelected.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtFloatAccountIdSelected.Location = new System.Drawing.Point(161, 281);
            txtFloatAccountIdSelected.Name = ela.jfo.BOu();
            txtFloatAccountIdSelected.Size = new System.Drawing.Size(84, 22);
            txtFloatAccountIdSelected.TabIndex = 8;
            // 
            // txtDocTypeIdSelected
            // 
            txtDocTypeIdSelected.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtDocTypeIdSelected.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDocTypeIdSelected.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDocTypeIdSelected.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtDocTypeIdSelected.Location = new System.Drawing.Point(161, 248);
            txtDocTypeIdSelected.Name = ela.jfo.BOV();
            txtDocTypeIdSelected.Size = new System.Drawing.Size(84, 22);
            txtDocTypeIdSelected.TabIndex = 6;
            // 
            // lblExpenseDebit
            // 
            lblExpenseDebit.AutoSize = true;
            lblExpenseDebit.BackColor = System.Drawing.Color.Transparent;
            lblExpenseDebit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblExpenseDebit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblExpenseDebit.Location = new System.Drawing.Point(12, 12);
            lblExpenseDebit.Name = ela.jfo.BOv();
            lblExpenseDebit.Padding = new System.Windows.Forms.Padding(4);
            lblExpenseDebit.Size = new System.Drawing.Size(60, 30);
            lblExpenseDebit.TabIndex = 233;
            lblExpenseDebit.Text = ela.jfo.ajL();
            lblExpenseDebit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkExpenseDebitOnTotalDoc
            // 
            chkExpenseDebitOnTotalDoc.AutoSize = true;
            chkExpenseDebitOnTotalDoc.BackColor = System.Drawing.Color.Transparent;
            chkExpenseDebitOnTotalDoc.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkExpenseDebitOnTotalDoc.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkExpenseDebitOnTotalDoc.Location = new System.Drawing.Point(560, 249);
            chkExpenseDebitOnTotalDoc.Name = ela.jfo.BOW();
            chkExpenseDebitOnTotalDoc.Size = new System.Drawing.Size(63, 26);
            chkExpenseDebitOnTotalDoc.TabIndex = 234;
            chkExpenseDebitOnTotalDoc.Text = ela.jfo.b();
            chkExpenseDebitOnTotalDoc.UseVisualStyleBackColor = false;
            // 
            // chkExpenseDebitOnIndividual
            // 
            chkExpenseDebitOnIndividual.AutoSize = true;
            chkExpenseDebitOnIndividual.BackColor = System.Drawing.Color.Transparent;
            chkExpenseDebitOnIndividual.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkExpenseDebitOnIndividual.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkExpenseDebitOnIndividual.Location = new System.Drawing.Point(635, 249);
            chkExpenseDebitOnIndividual.Name = ela.jfo.BOw();
            chkExpenseDebitOnIndividual.Size = new System.Drawing.Size(70, 26);
            chkExpenseDebitOnIndividual.TabIndex = 235;
            chkExpenseDebitOnIndividual.Text = ela.jfo.C();
            chkExpenseDebitOnIndividual.UseVisualStyleBackColor = false;
            // 
            // chkVatAccountDebitOnCost
            // 
            chkVatAccountDebitOnCost.AutoSize = true;
            chkVatAccountDebitOnCost.BackColor = System.Drawing.Color.Transparent;
            chkVatAccountDebitOnCost.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkVatAccountDebitOnCost.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkVatAccountDebitOnCost.Location = new System.Drawing.Point(635, 282);
            chkVatAccountDebitOnCost.Name = ela.jfo.BOX();
            chkVatAccountDebitOnCost.Size = new System.Drawing.Size(70, 26);
            chkVatAccountDebitOnCost.TabIndex = 237;
            chkVatAccountDebitOnCost.Text = ela.jfo.C();
            chkVatAccountDebitOnCost.UseVisualStyleBackColor = false;
            // 
            // chkVatAccountDebitOnCredit
            // 
            chkVatAccountDebitOnCredit.AutoSize = true;
            chkVatAccountDebitOnCredit.BackColor = System.Drawing.Color.Transparent;
            chkVatAccountDebitOnCredit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            chkVatAccountDebitOnCredit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            chkVatAccountDebitOnCredit.Location = new System.Drawing.Point(560, 282);
            chkVatAccountDebitOnCredit.Name = ela.jfo.BOx();
            chkVatAccountDebitOnCredit.Size = new System.Drawing.Size(63, 26);
            chkVatAccountDebitOnCredit.TabIndex = 236;
            chkVatAccountDebitOnCredit.Text = ela.jfo.b();
            chkVatAccountDebitOnCredit.UseVisualStyleBackColor = false;
            // 
            // pnlExpenseLoader
            // 
            pnlExpenseLoader.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            pnlExpenseLoader.Controls.Add(txtProjectIdSelected);
            pnlExpenseLoader.Controls.Add(btnDeleteCost);
            pnlExpenseLoader.Controls.Add(txtDepartmentTitle);
            pnlExpenseLoader.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            pnlExpenseLoader.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlExpenseLoader.Location = new System.Drawing.Point(3, 172);
            pnlExpenseLoader.Name = ela.jfo.Boe();
            pnlExpenseLoader.RightToLeft = System.Windows.Forms.RightToLeft.No;
            pnlExpenseLoader.Size = new System.Drawing.Size(708, 36);
            pnlExpenseLoader.TabIndex = 3;
            pnlExpenseLoader.Visible = false;
            // 
            // txtProjectIdSelected
            // 
            txtProjectIdSelected.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtProjectIdSelected.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtProjectIdSelected.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtProjectIdSelected.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtProjectIdSelected.Location = new System.Drawing.Point(466, 7);
            txtProjectIdSelected.Name = ela.jfo.BoF();
            txtProjectIdSelected.Size = new System.Drawing.Size(84, 22);
            txtProjectIdSelected.TabIndex = 1;
            txtProjectIdSelected.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnDeleteCost
            // 
            btnDeleteCost.BackColor = System.Drawing.Color.Transparent;
            btnDeleteCost.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnDeleteCost.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnDeleteCost.FlatAppearance.BorderColor = System.Drawing.Color.White;
            btnDeleteCost.FlatAppearance.BorderSize = 0;
            btnDeleteCost.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnDeleteCost.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnDeleteCost.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDeleteCost.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnDeleteCost.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnDeleteCost.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnDeleteCost.Location = new System.Drawing.Point(553, 6);
            btnDeleteCost.Name = ela.jfo.Bof();
            btnDeleteCost.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnDeleteCost.Size = new System.Drawing.Size(152, 27);
            btnDeleteCost.TabIndex = 0;
            btnDeleteCost.Text = ela.jfo.BoG();
            btnDeleteCost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDeleteCost.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnDeleteCost.UseVisualStyleBackColor = false;
            // 
            // txtDepartmentTitle
            // 
            txtDepartmentTitle.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtDepartmentTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDepartmentTitle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDepartmentTitle.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtDepartmentTitle.Location = new System.Drawing.Point(6, 7);
            txtDepartmentTitle.Name = ela.jfo.Bog();
            txtDepartmentTitle.ReadOnly = true;
            txtDepartmentTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            txtDepartmentTitle.Size = new System.Drawing.Size(451, 22);
            txtDepartmentTitle.TabIndex = 2;
            // 
            // txtTax
            // 
            txtTax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtTax.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtTax.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtTax.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtTax.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtTax.Location = new System.Drawing.Point(403, 2);
            txtTax.Name = ela.jfo.BoH();
            txtTax.Size = new System.Drawing.Size(144, 22);
            txtTax.TabIndex = 0;
            txtTax.Visible = false;
            // 
            // lblTax
            // 
            lblTax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblTax.AutoSize = true;
            lblTax.BackColor = System.Drawing.Color.Transparent;
            lblTax.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblTax.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblTax.Location = new System.Drawing.Point(556, 2);
            lblTax.Name = ela.jfo.rr();
            lblTax.Size = new System.Drawing.Size(70, 22);
            lblTax.TabIndex = 240;
            lblTax.Text = ela.jfo.vi();
            // 
            // pnlVatAccount
            // 
            pnlVatAccount.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            pnlVatAccount.Controls.Add(lblDocType);
            pnlVatAccount.Controls.Add(txtTax);
            pnlVatAccount.Controls.Add(lblTax);
            pnlVatAccount.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            pnlVatAccount.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlVatAccount.Location = new System.Drawing.Point(78, 110);
            pnlVatAccount.Name = ela.jfo.Boh();
            pnlVatAccount.Size = new System.Drawing.Size(630, 27);
            pnlVatAccount.TabIndex = 2;
            // 
            // lblDocType
            // 
            lblDocType.BackColor = System.Drawing.Color.Transparent;
            lblDocType.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblDocType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblDocType.Location = new System.Drawing.Point(6, 2);
            lblDocType.Name = ela.jfo.BoI();
            lblDocType.Size = new System.Drawing.Size(391, 20);
            lblDocType.TabIndex = 242;
            lblDocType.Text = ela.jfo.Boi();
            // 
            // txtDocTypeTitle
            // 
            txtDocTypeTitle.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtDocTypeTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtDocTypeTitle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtDocTypeTitle.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtDocTypeTitle.Location = new System.Drawing.Point(6, 7);
            txtDocTypeTitle.Name = ela.jfo.BON();
            txtDocTypeTitle.ReadOnly = true;
            txtDocTypeTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            txtDocTypeTitle.Size = new System.Drawing.Size(451, 22);
            txtDocTypeTitle.TabIndex = 2;
            // 
            // btnLoadExpense
            // 
            btnLoadExpense.BackColor = System.Drawing.Color.Transparent;
            btnLoadExpense.BackgroundImage = Belvivex.App.Properties.Resources.Wizard24x24;
            btnLoadExpense.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnLoadExpense.FlatAppearance.BorderColor = System.Drawing.Color.White;
            btnLoadExpense.FlatAppearance.BorderSize = 0;
            btnLoadExpense.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
            btnLoadExpense.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
            btnLoadExpense.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLoadExpense.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            btnLoadExpense.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            btnLoadExpense.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            btnLoadExpense.Location = new System.Drawing.Point(553, 6);
            btnLoadExpense.Name = ela.jfo.BOO();
            btnLoadExpense.RightToLeft = System.Windows.Forms.RightToLeft.No;
            btnLoadExpense.Size = new System.Drawing.Size(152, 27);
            btnLoadExpense.TabIndex = 0;
            btnLoadExpense.Text = ela.jfo.C();
            btnLoadExpense.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnLoadExpense.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            btnLoadExpense.UseVisualStyleBackColor = false;
            // 
            // txtExpenseTitle
            // 
            txtExpenseTitle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtExpenseTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtExpenseTitle.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtExpenseTitle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            txtExpenseTitle.Location = new System.Drawing.Point(466, 7);
            txtExpenseTitle.Name = ela.jfo.BOR();
            txtExpenseTitle.Size = new System.Drawing.Size(84, 22);
            txtExpenseTitle.TabIndex = 1;
            txtExpenseTitle.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pnlDepartmentDebitOnCredit
            // 
            pnlDepartmentDebitOnCredit.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
            pnlDepartmentDebitOnCredit.Controls.Add(txtExpenseTitle);
            pnlDepartmentDebitOnCredit.Controls.Add(btnLoadExpense);
            pnlDepartmentDebitOnCredit.Controls.Add(txtDocTypeTitle);
            pnlDepartmentDebitOnCredit.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            pnlDepartmentDebitOnCredit.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            pnlDepartmentDebitOnCredit.Location = new System.Drawing.Point(3, 208);
            pnlDepartmentDebitOnCredit.Name = ela.jfo.BOq();
            pnlDepartmentDebitOnCredit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            pnlDepartmentDebitOnCredit.Size = new System.Drawing.Size(708, 36);
            pnlDepartmentDebitOnCredit.TabIndex = 4;
            pnlDepartmentDebitOnCredit.Visible = false;
            // 
            // txtBillSum
            // 
            txtBillSum.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtBillSum.BackColor = System.Drawing.Color.FromArgb(240, 245, 247);
            txtBillSum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtBillSum.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            txtBillSum.ForeColor = System.Drawing.Color.FromArgb(74, 93, 102);
            txtBillSum.Location = new System.Drawing.Point(161, 143);
            txtBillSum.Name = ela.jfo.ajO();
            txtBillSum.ReadOnly = true;
            txtBillSum.Size = new System.Drawing.Size(144, 22);
            txtBillSum.TabIndex = 242;
            // 
            // lblBillSum
            // 
            lblBillSum.AutoSize = true;
            lblBillSum.BackColor = System.Drawing.Color.Transparent;
            lblBillSum.Font = new System.Drawing.Font(ela.jfo.aq(), 9.2F);
            lblBillSum.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            lblBillSum.Location = new System.Drawing.Point(101, 143);
            lblBillSum.Name = ela.jfo.wp();
            lblBillSum.Size = new System.Drawing.Size(52, 22);
            lblBillSum.TabIndex = 243;
            lblBillSum.Text = ela.jfo.wa();
            // 
            // FrmCostHelper
            // 
            AcceptButton = btnSelectProject;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(717, 461);
            Controls.Add(txtBillSum);
            Controls.Add(lblBillSum);
            Controls.Add(pnlVatAccount);
            Controls.Add(pnlExpenseLoader);
            Controls.Add(chkVatAccountDebitOnCost);
            Controls.Add(chkVatAccountDebitOnCredit);
            Controls.Add(chkExpenseDebitOnIndividual);
            Controls.Add(chkExpenseDebitOnTotalDoc);
            Controls.Add(lblExpenseDebit);
            Controls.Add(txtFloatAccountIdSelected);
            Controls.Add(txtDocTypeIdSelected);
            Controls.Add(btnDepartmentTitle);
            Controls.Add(txtProjectTitle);
            Controls.Add(btnSelectDocType);
            Controls.Add(txtFloatAccountTitle);
            Controls.Add(btnClear);
            Controls.Add(btnSelectProject);
            Controls.Add(pnlDepartmentDebitOnCredit);
            Controls.Add(btcChangeDocDate);
            Controls.Add(txtDocDate);
            Controls.Add(btnCancel);
            Controls.Add(btnDocNo);
            Controls.Add(txtMoreExplanations);
            Controls.Add(txtDescription);
            Controls.Add(txtNetTotal);
            Controls.Add(txtDepartmentIdSelected);
            Controls.Add(txtDocNo);
            Controls.Add(lblDescription);
            Controls.Add(lblNetTotal);
            Controls.Add(btnExportToExcelFile);
            Controls.Add(lblDocNo);
            Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            MinimumFormSize = new System.Drawing.Size(730, 500);
            MinimumSize = new System.Drawing.Size(730, 500);
            Name = ela.jfo.BoJ();
            Text = ela.jfo.BOy();
            pnlExpenseLoader.ResumeLayout(false);
            pnlVatAccount.ResumeLayout(false);
            pnlVatAccount.PerformLayout();
            pnlDepartmentDebitOnCredit.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
