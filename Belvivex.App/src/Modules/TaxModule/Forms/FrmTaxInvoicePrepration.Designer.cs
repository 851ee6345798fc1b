namespace Belvivex.App.Modules.TaxModule.Forms
{
    partial class FrmTaxInvoicePrepration
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.infoPanel = new System.Windows.Forms.Panel();
            this.lblTvam = new System.Windows.Forms.Label();
            this.tvam = new System.Windows.Forms.TextBox();
            this.lblTbill = new System.Windows.Forms.Label();
            this.tbill = new System.Windows.Forms.TextBox();
            this.lblHeadord = new System.Windows.Forms.Label();
            this.tax = new System.Windows.Forms.TextBox();
            this.headord = new System.Windows.Forms.TextBox();
            this.lblTax = new System.Windows.Forms.Label();
            this.lblInvd = new System.Windows.Forms.Label();
            this.lblInvno = new System.Windows.Forms.Label();
            this.invno = new System.Windows.Forms.TextBox();
            this.invd = new System.Windows.Forms.TextBox();
            this.inputPanel = new System.Windows.Forms.Panel();
            this.otherInvoiceNote = new System.Windows.Forms.TextBox();
            this.lblInvoiceNote = new System.Windows.Forms.Label();
            this.nti2 = new System.Windows.Forms.TextBox();
            this.lblNti2 = new System.Windows.Forms.Label();
            this.nti1 = new System.Windows.Forms.TextBox();
            this.lblNti1 = new System.Windows.Forms.Label();
            this.bill3 = new System.Windows.Forms.TextBox();
            this.tdis = new System.Windows.Forms.TextBox();
            this.lblTdis = new System.Windows.Forms.Label();
            this.sd = new System.Windows.Forms.TextBox();
            this.lblSd = new System.Windows.Forms.Label();
            this.tvop = new System.Windows.Forms.TextBox();
            this.lblTvop = new System.Windows.Forms.Label();
            this.insp = new System.Windows.Forms.TextBox();
            this.lblInsp = new System.Windows.Forms.Label();
            this.cap = new System.Windows.Forms.TextBox();
            this.lblCap = new System.Windows.Forms.Label();
            this.bill2 = new Belvivex.App.Controls.CustomComboBox();
            this.lblBill2 = new System.Windows.Forms.Label();
            this.lblBill3 = new System.Windows.Forms.Label();
            this.pattern = new Belvivex.App.Controls.CustomComboBox();
            this.lblPattern = new System.Windows.Forms.Label();
            this.bill = new Belvivex.App.Controls.CustomComboBox();
            this.lblBill = new System.Windows.Forms.Label();
            this.gridPanel = new System.Windows.Forms.Panel();
            this.dataGridView1 = new Belvivex.App.Controls.DataGridViewTotals();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_save = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.infoPanel.SuspendLayout();
            this.inputPanel.SuspendLayout();
            this.gridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.lblTvam);
            this.infoPanel.Controls.Add(this.tvam);
            this.infoPanel.Controls.Add(this.lblTbill);
            this.infoPanel.Controls.Add(this.tbill);
            this.infoPanel.Controls.Add(this.lblHeadord);
            this.infoPanel.Controls.Add(this.tax);
            this.infoPanel.Controls.Add(this.headord);
            this.infoPanel.Controls.Add(this.lblTax);
            this.infoPanel.Controls.Add(this.lblInvd);
            this.infoPanel.Controls.Add(this.lblInvno);
            this.infoPanel.Controls.Add(this.invno);
            this.infoPanel.Controls.Add(this.invd);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoPanel.Location = new System.Drawing.Point(0, 0);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Padding = new System.Windows.Forms.Padding(10);
            this.infoPanel.Size = new System.Drawing.Size(1024, 70);
            this.infoPanel.TabIndex = 2;
            // 
            // lblTvam
            // 
            this.lblTvam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTvam.Location = new System.Drawing.Point(205, 38);
            this.lblTvam.Name = "lblTvam";
            this.lblTvam.Size = new System.Drawing.Size(95, 23);
            this.lblTvam.TabIndex = 12;
            this.lblTvam.Text = "إجمالي الضريبة:";
            this.lblTvam.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tvam
            // 
            this.tvam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tvam.BackColor = System.Drawing.SystemColors.Control;
            this.tvam.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.tvam.Location = new System.Drawing.Point(13, 38);
            this.tvam.Name = "tvam";
            this.tvam.ReadOnly = true;
            this.tvam.Size = new System.Drawing.Size(189, 22);
            this.tvam.TabIndex = 13;
            // 
            // lblTbill
            // 
            this.lblTbill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTbill.Location = new System.Drawing.Point(205, 8);
            this.lblTbill.Name = "lblTbill";
            this.lblTbill.Size = new System.Drawing.Size(95, 23);
            this.lblTbill.TabIndex = 14;
            this.lblTbill.Text = "إجمالي الفاتورة:";
            this.lblTbill.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbill
            // 
            this.tbill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbill.BackColor = System.Drawing.SystemColors.Control;
            this.tbill.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.tbill.Location = new System.Drawing.Point(13, 8);
            this.tbill.Name = "tbill";
            this.tbill.ReadOnly = true;
            this.tbill.Size = new System.Drawing.Size(189, 22);
            this.tbill.TabIndex = 15;
            // 
            // lblHeadord
            // 
            this.lblHeadord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHeadord.Location = new System.Drawing.Point(676, 8);
            this.lblHeadord.Name = "lblHeadord";
            this.lblHeadord.Size = new System.Drawing.Size(61, 23);
            this.lblHeadord.TabIndex = 16;
            this.lblHeadord.Text = "المشتري:";
            this.lblHeadord.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tax
            // 
            this.tax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tax.BackColor = System.Drawing.SystemColors.Control;
            this.tax.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.tax.Location = new System.Drawing.Point(342, 38);
            this.tax.Name = "tax";
            this.tax.ReadOnly = true;
            this.tax.Size = new System.Drawing.Size(236, 22);
            this.tax.TabIndex = 25;
            // 
            // headord
            // 
            this.headord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.headord.BackColor = System.Drawing.SystemColors.Control;
            this.headord.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.headord.Location = new System.Drawing.Point(342, 8);
            this.headord.Name = "headord";
            this.headord.ReadOnly = true;
            this.headord.Size = new System.Drawing.Size(329, 22);
            this.headord.TabIndex = 17;
            // 
            // lblTax
            // 
            this.lblTax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTax.Location = new System.Drawing.Point(584, 38);
            this.lblTax.Name = "lblTax";
            this.lblTax.Size = new System.Drawing.Size(105, 23);
            this.lblTax.TabIndex = 24;
            this.lblTax.Text = "الرقم الضريبي:";
            this.lblTax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInvd
            // 
            this.lblInvd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInvd.Location = new System.Drawing.Point(898, 38);
            this.lblInvd.Name = "lblInvd";
            this.lblInvd.Size = new System.Drawing.Size(107, 23);
            this.lblInvd.TabIndex = 20;
            this.lblInvd.Text = "تاريخ الفاتورة:";
            this.lblInvd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInvno
            // 
            this.lblInvno.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInvno.Location = new System.Drawing.Point(898, 8);
            this.lblInvno.Name = "lblInvno";
            this.lblInvno.Size = new System.Drawing.Size(107, 23);
            this.lblInvno.TabIndex = 22;
            this.lblInvno.Text = "رقم الفاتورة:";
            this.lblInvno.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // invno
            // 
            this.invno.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.invno.BackColor = System.Drawing.SystemColors.Control;
            this.invno.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.invno.Location = new System.Drawing.Point(796, 8);
            this.invno.Name = "invno";
            this.invno.ReadOnly = true;
            this.invno.Size = new System.Drawing.Size(100, 22);
            this.invno.TabIndex = 23;
            // 
            // invd
            // 
            this.invd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.invd.BackColor = System.Drawing.SystemColors.Control;
            this.invd.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.invd.Location = new System.Drawing.Point(796, 38);
            this.invd.Name = "invd";
            this.invd.ReadOnly = true;
            this.invd.Size = new System.Drawing.Size(100, 22);
            this.invd.TabIndex = 21;
            // 
            // inputPanel
            // 
            this.inputPanel.Controls.Add(this.otherInvoiceNote);
            this.inputPanel.Controls.Add(this.lblInvoiceNote);
            this.inputPanel.Controls.Add(this.nti2);
            this.inputPanel.Controls.Add(this.lblNti2);
            this.inputPanel.Controls.Add(this.nti1);
            this.inputPanel.Controls.Add(this.lblNti1);
            this.inputPanel.Controls.Add(this.bill3);
            this.inputPanel.Controls.Add(this.tdis);
            this.inputPanel.Controls.Add(this.lblTdis);
            this.inputPanel.Controls.Add(this.sd);
            this.inputPanel.Controls.Add(this.lblSd);
            this.inputPanel.Controls.Add(this.tvop);
            this.inputPanel.Controls.Add(this.lblTvop);
            this.inputPanel.Controls.Add(this.insp);
            this.inputPanel.Controls.Add(this.lblInsp);
            this.inputPanel.Controls.Add(this.cap);
            this.inputPanel.Controls.Add(this.lblCap);
            this.inputPanel.Controls.Add(this.bill2);
            this.inputPanel.Controls.Add(this.lblBill2);
            this.inputPanel.Controls.Add(this.lblBill3);
            this.inputPanel.Controls.Add(this.pattern);
            this.inputPanel.Controls.Add(this.lblPattern);
            this.inputPanel.Controls.Add(this.bill);
            this.inputPanel.Controls.Add(this.lblBill);
            this.inputPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.inputPanel.Location = new System.Drawing.Point(0, 70);
            this.inputPanel.Name = "inputPanel";
            this.inputPanel.Padding = new System.Windows.Forms.Padding(10);
            this.inputPanel.Size = new System.Drawing.Size(1024, 135);
            this.inputPanel.TabIndex = 1;
            // 
            // otherInvoiceNote
            // 
            this.otherInvoiceNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.otherInvoiceNote.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.otherInvoiceNote.Location = new System.Drawing.Point(687, 103);
            this.otherInvoiceNote.Name = "otherInvoiceNote";
            this.otherInvoiceNote.Size = new System.Drawing.Size(209, 22);
            this.otherInvoiceNote.TabIndex = 39;
            // 
            // lblInvoiceNote
            // 
            this.lblInvoiceNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInvoiceNote.Location = new System.Drawing.Point(898, 103);
            this.lblInvoiceNote.Name = "lblInvoiceNote";
            this.lblInvoiceNote.Size = new System.Drawing.Size(107, 23);
            this.lblInvoiceNote.TabIndex = 40;
            this.lblInvoiceNote.Text = "ملاحظات:";
            this.lblInvoiceNote.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nti2
            // 
            this.nti2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nti2.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.nti2.Location = new System.Drawing.Point(13, 103);
            this.nti2.MaxLength = 30;
            this.nti2.Name = "nti2";
            this.nti2.Size = new System.Drawing.Size(189, 22);
            this.nti2.TabIndex = 41;
            // 
            // lblNti2
            // 
            this.lblNti2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNti2.Location = new System.Drawing.Point(205, 103);
            this.lblNti2.Name = "lblNti2";
            this.lblNti2.Size = new System.Drawing.Size(75, 23);
            this.lblNti2.TabIndex = 42;
            this.lblNti2.Text = "ملاحظة 2:";
            this.lblNti2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nti1
            // 
            this.nti1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nti1.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.nti1.Location = new System.Drawing.Point(342, 103);
            this.nti1.MaxLength = 30;
            this.nti1.Name = "nti1";
            this.nti1.Size = new System.Drawing.Size(189, 22);
            this.nti1.TabIndex = 43;
            // 
            // lblNti1
            // 
            this.lblNti1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNti1.Location = new System.Drawing.Point(536, 103);
            this.lblNti1.Name = "lblNti1";
            this.lblNti1.Size = new System.Drawing.Size(93, 23);
            this.lblNti1.TabIndex = 44;
            this.lblNti1.Text = "ملاحظة 1:";
            this.lblNti1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bill3
            // 
            this.bill3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bill3.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.bill3.Location = new System.Drawing.Point(687, 71);
            this.bill3.MaxLength = 30;
            this.bill3.Name = "bill3";
            this.bill3.ReadOnly = true;
            this.bill3.Size = new System.Drawing.Size(209, 22);
            this.bill3.TabIndex = 38;
            // 
            // tdis
            // 
            this.tdis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tdis.BackColor = System.Drawing.SystemColors.Control;
            this.tdis.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.tdis.Location = new System.Drawing.Point(13, 71);
            this.tdis.Name = "tdis";
            this.tdis.ReadOnly = true;
            this.tdis.Size = new System.Drawing.Size(189, 22);
            this.tdis.TabIndex = 33;
            // 
            // lblTdis
            // 
            this.lblTdis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTdis.Location = new System.Drawing.Point(205, 71);
            this.lblTdis.Name = "lblTdis";
            this.lblTdis.Size = new System.Drawing.Size(107, 23);
            this.lblTdis.TabIndex = 32;
            this.lblTdis.Text = "الخصم:";
            this.lblTdis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sd
            // 
            this.sd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sd.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.sd.Location = new System.Drawing.Point(13, 8);
            this.sd.Name = "sd";
            this.sd.Size = new System.Drawing.Size(189, 22);
            this.sd.TabIndex = 31;
            // 
            // lblSd
            // 
            this.lblSd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSd.Location = new System.Drawing.Point(205, 8);
            this.lblSd.Name = "lblSd";
            this.lblSd.Size = new System.Drawing.Size(107, 23);
            this.lblSd.TabIndex = 30;
            this.lblSd.Text = "المبلغ المستلم:";
            this.lblSd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tvop
            // 
            this.tvop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tvop.BackColor = System.Drawing.SystemColors.Control;
            this.tvop.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.tvop.Location = new System.Drawing.Point(342, 71);
            this.tvop.Name = "tvop";
            this.tvop.ReadOnly = true;
            this.tvop.Size = new System.Drawing.Size(189, 22);
            this.tvop.TabIndex = 21;
            // 
            // lblTvop
            // 
            this.lblTvop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTvop.Location = new System.Drawing.Point(536, 71);
            this.lblTvop.Name = "lblTvop";
            this.lblTvop.Size = new System.Drawing.Size(143, 23);
            this.lblTvop.TabIndex = 20;
            this.lblTvop.Text = "حصة الضريبة من الدفع:";
            this.lblTvop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // insp
            // 
            this.insp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.insp.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.insp.Location = new System.Drawing.Point(13, 39);
            this.insp.Name = "insp";
            this.insp.ReadOnly = true;
            this.insp.Size = new System.Drawing.Size(189, 22);
            this.insp.TabIndex = 11;
            // 
            // lblInsp
            // 
            this.lblInsp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInsp.Location = new System.Drawing.Point(205, 39);
            this.lblInsp.Name = "lblInsp";
            this.lblInsp.Size = new System.Drawing.Size(107, 23);
            this.lblInsp.TabIndex = 10;
            this.lblInsp.Text = "المبلغ الآجل:";
            this.lblInsp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cap
            // 
            this.cap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cap.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.cap.Location = new System.Drawing.Point(342, 39);
            this.cap.Name = "cap";
            this.cap.ReadOnly = true;
            this.cap.Size = new System.Drawing.Size(189, 22);
            this.cap.TabIndex = 9;
            // 
            // lblCap
            // 
            this.lblCap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCap.Location = new System.Drawing.Point(536, 39);
            this.lblCap.Name = "lblCap";
            this.lblCap.Size = new System.Drawing.Size(143, 23);
            this.lblCap.TabIndex = 8;
            this.lblCap.Text = "المبلغ النقدي:";
            this.lblCap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bill2
            // 
            this.bill2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bill2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bill2.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.bill2.Location = new System.Drawing.Point(342, 8);
            this.bill2.Name = "bill2";
            this.bill2.Size = new System.Drawing.Size(189, 22);
            this.bill2.TabIndex = 7;
            // 
            // lblBill2
            // 
            this.lblBill2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBill2.Location = new System.Drawing.Point(536, 8);
            this.lblBill2.Name = "lblBill2";
            this.lblBill2.Size = new System.Drawing.Size(143, 23);
            this.lblBill2.TabIndex = 6;
            this.lblBill2.Text = "طريقة التسوية:";
            this.lblBill2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBill3
            // 
            this.lblBill3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBill3.Location = new System.Drawing.Point(898, 71);
            this.lblBill3.Name = "lblBill3";
            this.lblBill3.Size = new System.Drawing.Size(116, 23);
            this.lblBill3.TabIndex = 4;
            this.lblBill3.Text = "موضوع الفاتورة:";
            this.lblBill3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pattern
            // 
            this.pattern.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pattern.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.pattern.Location = new System.Drawing.Point(687, 39);
            this.pattern.Name = "pattern";
            this.pattern.Size = new System.Drawing.Size(209, 22);
            this.pattern.TabIndex = 3;
            // 
            // lblPattern
            // 
            this.lblPattern.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPattern.Location = new System.Drawing.Point(898, 39);
            this.lblPattern.Name = "lblPattern";
            this.lblPattern.Size = new System.Drawing.Size(116, 23);
            this.lblPattern.TabIndex = 2;
            this.lblPattern.Text = "نمط الفاتورة:";
            this.lblPattern.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bill
            // 
            this.bill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bill.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bill.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.bill.Location = new System.Drawing.Point(687, 8);
            this.bill.Name = "bill";
            this.bill.Size = new System.Drawing.Size(209, 22);
            this.bill.TabIndex = 1;
            // 
            // lblBill
            // 
            this.lblBill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBill.Location = new System.Drawing.Point(898, 8);
            this.lblBill.Name = "lblBill";
            this.lblBill.Size = new System.Drawing.Size(116, 23);
            this.lblBill.TabIndex = 0;
            this.lblBill.Text = "نوع الفاتورة:";
            this.lblBill.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gridPanel
            // 
            this.gridPanel.Controls.Add(this.dataGridView1);
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(0, 205);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Padding = new System.Windows.Forms.Padding(10);
            this.gridPanel.Size = new System.Drawing.Size(1024, 301);
            this.gridPanel.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            columnHeadersStyle.Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Bold);
            columnHeadersStyle.ForeColor = System.Drawing.Color.Black;
            columnHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(128, 169, 185);
            columnHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dataGridView1.ColumnHeadersHeight = 30;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.dataGridView1.Location = new System.Drawing.Point(10, 10);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            rowHeadersStyle.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            rowHeadersStyle.Font = new System.Drawing.Font("Tahoma", 9.2F);
            rowHeadersStyle.ForeColor = System.Drawing.Color.Black;
            rowHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(128, 169, 185);
            rowHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dataGridView1.RowHeadersWidth = 30;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(1004, 281);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.TotalRowBackColor = System.Drawing.Color.Empty;
            this.dataGridView1.TotalRowFont = new System.Drawing.Font("Tahoma", 9.2F);
            this.dataGridView1.TotalRowForeColor = System.Drawing.Color.Empty;
            this.dataGridView1.TotalRowHeight = 25;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.btn_cancel);
            this.buttonPanel.Controls.Add(this.btn_save);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 511);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new System.Windows.Forms.Padding(10);
            this.buttonPanel.Size = new System.Drawing.Size(1024, 50);
            this.buttonPanel.TabIndex = 4;
            // 
            // btn_cancel
            // 
            this.btn_cancel.BackColor = System.Drawing.Color.LightCoral;
            this.btn_cancel.Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Bold);
            this.btn_cancel.Location = new System.Drawing.Point(13, 7);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(120, 35);
            this.btn_cancel.TabIndex = 0;
            this.btn_cancel.Text = "إلغاء";
            this.btn_cancel.UseVisualStyleBackColor = false;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_save
            // 
            this.btn_save.BackColor = System.Drawing.Color.LightGreen;
            this.btn_save.Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Bold);
            this.btn_save.Location = new System.Drawing.Point(141, 7);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(160, 35);
            this.btn_save.TabIndex = 1;
            this.btn_save.Text = "حفظ الفاتورة";
            this.btn_save.UseVisualStyleBackColor = false;
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 506);
            this.progressBar1.MarqueeAnimationSpeed = 30;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(1024, 5);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 3;
            this.progressBar1.Visible = false;
            // 
            // FrmTaxInvoicePrepration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 561);
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.inputPanel);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.buttonPanel);
            this.Font = new System.Drawing.Font("Tahoma", 9.2F);
            this.MinimumFormSize = new System.Drawing.Size(1016, 600);
            this.MinimumSize = new System.Drawing.Size(1016, 600);
            this.Name = "FrmTaxInvoicePrepration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "تجهيز الفاتورة الضريبية";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.infoPanel.ResumeLayout(false);
            this.infoPanel.PerformLayout();
            this.inputPanel.ResumeLayout(false);
            this.inputPanel.PerformLayout();
            this.gridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel infoPanel;
        private System.Windows.Forms.Panel inputPanel;
        private System.Windows.Forms.Panel gridPanel;
        private Belvivex.App.Controls.DataGridViewTotals dataGridView1;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button btn_save;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblTvam;
        private System.Windows.Forms.TextBox tvam;
        private System.Windows.Forms.Label lblTbill;
        private System.Windows.Forms.TextBox tbill;
        private System.Windows.Forms.Label lblHeadord;
        private System.Windows.Forms.TextBox headord;
        private System.Windows.Forms.Label lblInvd;
        private System.Windows.Forms.Label lblInvno;
        private System.Windows.Forms.TextBox invno;
        private System.Windows.Forms.TextBox invd;
        private Belvivex.App.Controls.CustomComboBox bill;
        private System.Windows.Forms.Label lblBill;
        private Belvivex.App.Controls.CustomComboBox pattern;
        private System.Windows.Forms.Label lblPattern;
        private System.Windows.Forms.Label lblBill3;
        private Belvivex.App.Controls.CustomComboBox bill2;
        private System.Windows.Forms.Label lblBill2;
        private System.Windows.Forms.TextBox cap;
        private System.Windows.Forms.Label lblCap;
        private System.Windows.Forms.TextBox insp;
        private System.Windows.Forms.Label lblInsp;
        private System.Windows.Forms.TextBox tvop;
        private System.Windows.Forms.Label lblTvop;
        private System.Windows.Forms.TextBox tax;
        private System.Windows.Forms.Label lblTax;
        private System.Windows.Forms.TextBox sd;
        private System.Windows.Forms.Label lblSd;
        private System.Windows.Forms.TextBox tdis;
        private System.Windows.Forms.Label lblTdis;
        private System.Windows.Forms.TextBox bill3;
        private System.Windows.Forms.TextBox otherInvoiceNote;
        private System.Windows.Forms.Label lblInvoiceNote;
        private System.Windows.Forms.TextBox nti2;
        private System.Windows.Forms.Label lblNti2;
        private System.Windows.Forms.TextBox nti1;
        private System.Windows.Forms.Label lblNti1;
    }
}
