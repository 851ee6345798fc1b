/*
 * Looks up a taxpayer by economic code through the tax service's API and lists each public
 * property of the returned object as a caption/value line in a read-only text box. A code passed
 * to the constructor is filled in and queried automatically when the form loads. Otherwise the
 * user types a code and presses the search button. Both paths go through InquiryPerson, which
 * checks the input, shows a waiting message, calls the API synchronously on the UI thread and
 * reports failures either in the result box or in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    public class FrmInquiryPersonByEcoCode : BaseForm
    {
        private readonly Services.ITaxService _taxService;
        /// <summary>
        /// Read only by the load-time query. Later searches take the code from the text box
        /// instead.
        /// </summary>
        private string _personEconomicCode;
        private System.ComponentModel.IContainer components;
        private Panel pnlFilter;
        private Label lblEconomicCode;
        private TextBox txtEconomicCode;
        private Button btnSearch;
        private Panel pnlResult;
        private TextBox txtResult;
        private Panel pnlBottom;
        private Button btnClose;
        public FrmInquiryPersonByEcoCode(Services.ITaxService taxService, string personEconomicCode = "")
        {
            InitializeComponent();
            _taxService = taxService;
            _personEconomicCode = personEconomicCode;
            // The initial query is deferred to Load so it runs after InitializeComponent has
            // created the text boxes it writes to.
            Load += FrmInquiryPersonByEcoCode_Load;
        }

        #region متدها
        private void InquiryInitialCode()
        {
            // With the empty default, or only whitespace, no automatic query runs and the form
            // opens blank.
            if (!string.IsNullOrWhiteSpace(_personEconomicCode))
            {
                txtEconomicCode.Text = _personEconomicCode;
                InquiryPerson();
            }
        }
        private void InquiryPerson()
        {
            try
            {
                // Surrounding spaces are trimmed before the call, so a code of only spaces is
                // rejected by the check below.
                var economicCode = txtEconomicCode.Text.Trim();
                if (string.IsNullOrWhiteSpace(economicCode))
                {
                    CustomMessageBox.Show("کد اقتصادی شخص الزامی است، لطفاً آن را وارد کنید.", "کد اقتصادی", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                txtResult.Text = "در حال استعلام از پایانه ی فروشگاهی مودیان ...";
                // Lets the waiting text repaint before the blocking API call holds the UI thread.
                Application.DoEvents();
                var taxpayer = _taxService.GetTaxApi().GetTaxpayer(economicCode);
                var result = new System.Text.StringBuilder();
                // Properties without an entry here fall back to their own name. For example, a
                // property named Foo with a null value prints as "Foo: ---".
                var captions = new Dictionary<string, string>
                {
                    {"EconomicCode", "کد اقتصادی"},
                    {"PersonType", "نوع مودی"},
                    {"NationalId", "شماره فراگیر مودی(شماره شناسه ملی)"},
                    {"Name", "عنوان مودی"},
                    {"LastName", "نام و نام خانوادگی"},
                    {"FatherName", "نام پدر"},
                    {"Tpenal", "مودی جریمه"},
                    {"SrPersonType", "نوع مودی"},
                    {"CreationDate", "تاریخ ایجاد"}
                };
                foreach (var property in taxpayer.GetType().GetProperties())
                {
                    var value = property.GetValue(taxpayer);
                    var caption = captions.ContainsKey(property.Name) ? captions[property.Name] : property.Name;
                    result.AppendLine($"{caption}: {value ?? "---"}");
                }
                txtResult.Text = result.ToString();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                // Every exception is logged first. A not-found result is recognised only by "404"
                // appearing in the message and is shown inline, while any other error opens a
                // message box.
                if (ex.Message.Contains("404"))
                {
                    txtResult.Text = "کد اقتصادی مودی مورد نظر یافت نشد";
                }
                else
                {
                    CustomMessageBox.Show(ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private void btnSearch_Click(object sender, EventArgs e)
        {
            InquiryPerson();
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Methods
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Child controls are released by the
            // base form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            pnlFilter = new Panel();
            btnSearch = new Button();
            txtEconomicCode = new TextBox();
            lblEconomicCode = new Label();
            pnlResult = new Panel();
            txtResult = new TextBox();
            pnlBottom = new Panel();
            btnClose = new Button();
            pnlFilter.SuspendLayout();
            pnlResult.SuspendLayout();
            pnlBottom.SuspendLayout();
            SuspendLayout();
            pnlFilter.Controls.Add(btnSearch);
            pnlFilter.Controls.Add(txtEconomicCode);
            pnlFilter.Controls.Add(lblEconomicCode);
            pnlFilter.Dock = DockStyle.Top;
            pnlFilter.Location = new System.Drawing.Point(10, 10);
            pnlFilter.Name = "pnlFilter";
            pnlFilter.Padding = new Padding(5);
            pnlFilter.Size = new System.Drawing.Size(480, 45);
            pnlFilter.TabIndex = 0;
            btnSearch.BackColor = System.Drawing.Color.FromArgb(33, 150, 243);
            btnSearch.FlatAppearance.BorderSize = 0;
            btnSearch.FlatStyle = FlatStyle.Flat;
            btnSearch.Font = new System.Drawing.Font("IRANSansX", 9.2f, System.Drawing.FontStyle.Bold);
            btnSearch.ForeColor = System.Drawing.Color.White;
            btnSearch.Location = new System.Drawing.Point(130, 10);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(90, 28);
            btnSearch.TabIndex = 2;
            btnSearch.Text = "استعلام";
            btnSearch.UseVisualStyleBackColor = false;
            btnSearch.Click += btnSearch_Click;
            txtEconomicCode.Location = new System.Drawing.Point(230, 12);
            txtEconomicCode.MaxLength = 20;
            txtEconomicCode.Name = "txtEconomicCode";
            txtEconomicCode.Size = new System.Drawing.Size(145, 23);
            txtEconomicCode.TabIndex = 1;
            lblEconomicCode.AutoSize = true;
            lblEconomicCode.Location = new System.Drawing.Point(380, 15);
            lblEconomicCode.Name = "lblEconomicCode";
            lblEconomicCode.Size = new System.Drawing.Size(73, 16);
            lblEconomicCode.TabIndex = 0;
            lblEconomicCode.Text = "کد اقتصادی:";
            pnlResult.Controls.Add(txtResult);
            pnlResult.Dock = DockStyle.Fill;
            pnlResult.Location = new System.Drawing.Point(10, 55);
            pnlResult.Name = "pnlResult";
            pnlResult.Padding = new Padding(5);
            pnlResult.Size = new System.Drawing.Size(480, 350);
            pnlResult.TabIndex = 1;
            txtResult.AcceptsReturn = true;
            txtResult.BackColor = System.Drawing.Color.WhiteSmoke;
            txtResult.Dock = DockStyle.Fill;
            txtResult.Font = new System.Drawing.Font("IRANSansX", 9.75f);
            txtResult.Location = new System.Drawing.Point(5, 5);
            txtResult.Multiline = true;
            txtResult.Name = "txtResult";
            txtResult.ReadOnly = true;
            txtResult.ScrollBars = ScrollBars.Vertical;
            txtResult.Size = new System.Drawing.Size(470, 340);
            txtResult.TabIndex = 0;
            pnlBottom.Controls.Add(btnClose);
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Location = new System.Drawing.Point(10, 405);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Size = new System.Drawing.Size(480, 45);
            pnlBottom.TabIndex = 2;
            btnClose.BackColor = System.Drawing.Color.FromArgb(158, 158, 158);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new System.Drawing.Font("IRANSansX", 9.2f, System.Drawing.FontStyle.Bold);
            btnClose.ForeColor = System.Drawing.Color.White;
            btnClose.Location = new System.Drawing.Point(5, 6);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(100, 30);
            btnClose.TabIndex = 0;
            btnClose.Text = "بستن";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += btnClose_Click;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(500, 460);
            Controls.Add(pnlResult);
            Controls.Add(pnlBottom);
            Controls.Add(pnlFilter);
            Font = new System.Drawing.Font("IRANSansX", 9.75f);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new System.Drawing.Size(516, 499);
            MinimumSize = new System.Drawing.Size(500, 460);
            Name = "FrmInquiryPersonByEcoCode";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterParent;
            Text = "استعلام اطلاعات مودی بر اساس کد اقتصادی";
            pnlFilter.ResumeLayout(false);
            pnlFilter.PerformLayout();
            pnlResult.ResumeLayout(false);
            pnlResult.PerformLayout();
            pnlBottom.ResumeLayout(false);
            ResumeLayout(false);

        }
        private void FrmInquiryPersonByEcoCode_Load(object sender, EventArgs e)
        {
            this.InquiryInitialCode();
        }

        #endregion
    }
}
