/*
 * Lets the user enter return quantities against the rows of an existing tax invoice, then saves
 * them as a new return invoice and, if asked, sends it on. The caller hands the invoice in through
 * SetInvoice. The constructor passes InitializeFormAsync to RunWithHiddenLoading; that method
 * checks the Returns permission, builds the grid columns, and loads the header fields and detail
 * rows into a list of ReturnDetailViewModel bound through one BindingSource. CellEndEdit clamps
 * each edited quantity. Both save buttons lead to SaveReturnAsync, which validates the list,
 * converts positive rows to TaxInvoiceDetails, creates the record through ITaxInvoiceService and,
 * on the send path, passes the reloaded record to ITaxService.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data.Models;
using TaxInvoiceDetails = Belvivex.Core.Data.Models.TaxInvoiceDetails;
using TaxInvoices = Belvivex.Core.Data.Models.TaxInvoices;
namespace Belvivex.App.Modules.TaxModule.Forms
{
    /// <summary>
    /// فرم ثبت مرجوعی برای فاکتورهای دریافتی از سازمان مودیان
    /// </summary>
    public class FrmTaxInvoiceReturn : BaseForm
    {
        /// <summary>
        /// Used only to load the buyer name, the detail rows and the saved return invoice, and to
        /// create the return record.
        /// </summary>
        private readonly ITaxInvoiceService _taxInvoiceService;
        /// <summary>
        /// Used only for SendInvoiceAsync on the save-and-send path.
        /// </summary>
        private readonly ITaxService _taxService;
        /// <summary>
        /// Set by SetInvoice. Its Id feeds the loading calls and CreateReturnRecordAsync, and its
        /// own TaxInvoiceDetails collection supplies the extra fields copied in
        /// ToTaxInvoiceDetails.
        /// </summary>
        private TaxInvoices _invoice;
        /// <summary>
        /// Shared by SetupGrid, the load and the cell-edit handler. The grid stays bound to this
        /// one source while the list inside it is swapped.
        /// </summary>
        private readonly BindingSource _bindingSource = new();
        /// <summary>
        /// Starts empty so the grid can bind before loading. LoadInvoiceAsync replaces it with one
        /// view model per detail row, and SaveReturnAsync reads the user's edited quantities from
        /// it.
        /// </summary>
        private List<ReturnDetailViewModel> _returnDetails = new();
        private System.ComponentModel.IContainer components;
        private Panel pnlHeader;
        private GroupBox grpInvoiceInfo;
        private Label lblInvoiceNumber;
        private TextBox txtInvoiceNumber;
        private Label lblDate;
        private TextBox txtDate;
        private Label lblTaxId;
        private TextBox txtTaxId;
        private Label lblBuyerName;
        private TextBox txtBuyerName;
        private Label lblTotalBill;
        private TextBox txtTotalBill;
        private Label lblTotalVat;
        private TextBox txtTotalVat;
        private Panel pnlGrid;
        private DataGridViewTotals dgvDetails;
        private Panel pnlButtons;
        private Button btnSave;
        private Button btnSaveAndSend;
        private Button btnCancel;
        private ProgressBar progressBar;
        public FrmTaxInvoiceReturn(ITaxInvoiceService taxInvoiceService, ITaxService taxService)
        {
            InitializeComponent();
            _taxInvoiceService = taxInvoiceService;
            _taxService = taxService;
            // The services are assigned before this call because InitializeFormAsync uses them
            // while loading.
            this.RunWithHiddenLoading(() => InitializeFormAsync(), "در حال بارگذاری...");
        }
        /// <summary>
        /// تنظیم فاکتور مرجوعی
        /// </summary>
        public void SetInvoice(TaxInvoices invoice)
        {
            // Only stores the reference. Nothing already shown in the header or grid is refreshed,
            // while saving reads _invoice again.
            _invoice = invoice;
        }

        /// <summary>
        /// آماده‌سازی فرم
        /// </summary>
        private async Task InitializeFormAsync()
        {
            // When access is denied, the grid is never set up and no data is loaded.
            if (!CheckPermissions())
                return;

            // SetInvoice has to have run before this point, because a missing invoice closes the
            // form here.
            if (_invoice == null)
            {
                DialogHelper.ShowError("فاکتوری برای ثبت مرجوعی انتخاب نشده است.", "خطا");
                Close();
                return;
            }

            // The grid is configured and bound to the empty list before any data arrives.
            // LoadInvoiceAsync then only swaps the list inside the same binding source.
            SetupGrid();
            await LoadInvoiceAsync();
        }

        /// <summary>
        /// بارگذاری اطلاعات فاکتور
        /// </summary>
        private async Task LoadInvoiceAsync()
        {
            try
            {
                // Locks the grid and buttons for the whole load. The finally block unlocks them
                // whichever path is taken.
                LoadingState(true);
                
                // نمایش اطلاعات فاکتور
                txtInvoiceNumber.Text = _invoice.InvoiceNumber.ToString();
                // The date is shown as the stored string, with no parsing or reformatting.
                txtDate.Text = _invoice.InvoiceFdate;
                // A missing tax id is shown as a single dot, the same placeholder used for the
                // buyer parts.
                txtTaxId.Text = _invoice.Taxid ?? ".";
                
                // نام خریدار
                var buyerName = await _taxInvoiceService.GetBuyerNameAsync(_invoice.Id);
                var legalName = _invoice.Bid ?? ".";
                // Null parts become dots before the check below, so that check picks its dot
                // branch only when both parts are empty or whitespace strings. Example: both null
                // give ". - .", since trimming stops at the dots; Bid "X" with an empty name gives
                // "X - ", which is trimmed to "X".
                var buyerNameStr = buyerName ?? ".";
                // Trim removes only leading and trailing spaces and hyphens. Example: "A" and "B"
                // give "A - B".
                txtBuyerName.Text = string.IsNullOrWhiteSpace(legalName) && string.IsNullOrWhiteSpace(buyerNameStr) 
                    ? "." 
                    : $"{legalName} - {buyerNameStr}".Trim(new[] { ' ', '-' });
                
                // Both totals use the AppFormats.CurrencyWithComma pattern that is also applied to
                // the grid's amount columns.
                txtTotalBill.Text = _invoice.Tbill.ToString(AppFormats.CurrencyWithComma);
                txtTotalVat.Text = _invoice.Tvam.ToString(AppFormats.CurrencyWithComma);

                // بارگذاری ردیف‌های فاکتور
                var originalDetails = await _taxInvoiceService.GetInvoiceDetailsAsync(_invoice.Id);
                
                // An empty or missing detail list closes the form. The finally block still runs
                // after Close and resets the loading state.
                if (originalDetails == null || originalDetails.Count == 0)
                {
                    DialogHelper.ShowWarning("هیچ ردیفی برای این فاکتور یافت نشد.", "خطا");
                    Close();
                    return;
                }

                // تبدیل به ViewModel
                _returnDetails = originalDetails.Select(m =>
                {
                    // Each loaded detail becomes one view model, so grid rows match the detail
                    // rows one to one and in the same order.
                    var returnDetail = new ReturnDetailViewModel();
                    // Each nullable amount is replaced by 0 before InitializeFromOriginal sees it,
                    // so the view model starts from plain numbers.
                    var original = new TaxInvoiceDetails
                    {
                        Id = m.Id,
                        Sstid = m.Sstid,
                        Sstt = m.Sstt,
                        Mu = m.Mu,
                        Am = m.Am ?? 0,
                        Fee = m.Fee ?? 0,
                        Prdis = m.Prdis ?? 0,
                        Dis = m.Dis ?? 0,
                        Adis = m.Adis ?? 0,
                        Vra = m.Vra ?? 0,
                        Vam = m.Vam ?? 0,
                        Tsstam = m.Tsstam ?? 0,
                        InvoiceDetailNote = m.InvoiceDetailNote
                    };
                    // The unit name is passed separately because the copied detail has no field
                    // for it.
                    returnDetail.InitializeFromOriginal(original, m.UnitName);
                    return returnDetail;
                }).ToList();

                // The list is replaced rather than edited, so the binding source has to be pointed
                // at the new instance.
                _bindingSource.DataSource = _returnDetails;
                // false keeps the column schema and only refreshes the values.
                _bindingSource.ResetBindings(false);
            }
            catch (Exception ex)
            {
                // A failure is logged and reported, but the form stays open, possibly with the
                // header filled and the grid still empty.
                AppLogger.LogError(ex);
                DialogHelper.ShowError($"خطا در بارگذاری اطلاعات: {ex.Message}", "خطا");
            }
            finally
            {
                LoadingState(false);
            }
        }
        /// <summary>
        /// چک کردن دسترسی‌ها
        /// </summary>
        private bool CheckPermissions()
        {
            // Checked on every construction. The Returns flag alone decides access to this form.
            if (!PermissionService.Check(AccessLevelFlags.Returns))
            {
                // The warning and the Close are attached to Shown, so they happen once the form is
                // actually on screen rather than during construction.
                this.Shown += (s, m) =>
                {
                    CustomMessageBox.Show(
                        "شما به این صفحه دسترسی ندارید." + Environment.NewLine +
                        "شما به صورت خودکار به صفحه اصلی منتقل میگردید",
                        "محدودیت", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                };
                // Construction still completes; only the Shown handler above closes the form.
                return false;
            }
            return true;
        }

        /// <summary>
        /// تنظیم DataGridView
        /// </summary>
        private void SetupGrid()
        {
            // Columns are defined by hand. Since DataPropertyName equals the column name, every
            // name here has to match a property on ReturnDetailViewModel.
            dgvDetails.AutoGenerateColumns = false;
            dgvDetails.Columns.Clear();

            // Text columns such as these also go through AddNumericColumn. It only makes a
            // read-only text-box column and does no numeric handling.
            AddNumericColumn(CN.Sstid, "کد شناسایی", 110);
            AddNumericColumn(CN.Sstt, "شرح کالا", 160);
            AddNumericColumn(CN.Mu, "واحد", 80, center: true);
            AddNumericColumn(CN.Fee, "فی (ریال)", 80, AppFormats.CurrencyWithComma, center: true);
            AddNumericColumn(CN.Adis, "کل تخفیف (ریال)", 100, AppFormats.CurrencyWithComma);
            // ReturnAm is the only column the user can edit; all others are read-only.
            AddEditableColumn(CN.ReturnAm, "مالیات بر ارزش افزوده (ریال)", 90, AppFormats.CurrencyWithComma, center: true);
            AddNumericColumn(CN.Vam, "مجموع مالیات و عوارض (ریال)", 110, AppFormats.CurrencyWithComma);
            AddNumericColumn(CN.Vra, "نرخ مالیات (درصد)", 90, AppFormats.CurrencyWithComma);
            AddNumericColumn(CN.Tsstam, "مبلغ کل (ریال)", 110, AppFormats.CurrencyWithComma);
            AddNumericColumn(CN.Prdis, "درصد تخفیف", 80, AppFormats.CurrencyWithComma, center: true);
            AddNumericColumn(CN.Adis, "کل تخفیف (ریال)", 100, AppFormats.CurrencyWithComma);
            AddNumericColumn(CN.Am, "مالیات بر ارزش افزوده (ریال)", 120, AppFormats.CurrencyWithComma, bold: true);
            AddNumericColumn(CN.InvoiceDetailNote, "توضیحات ردیف فاکتور", 170);

            // Turns on the extra totals row, whose look is set by the TotalRow properties in
            // InitializeComponent.
            dgvDetails.ShowTotals = true;
            dgvDetails.ColumnsToSum.Clear();
            // Totals are found by column name, so these names must match the columns added above.
            dgvDetails.ColumnsToSum.AddRange(new[] { CN.Vam, CN.Vra, CN.Tsstam, CN.Adis, CN.Am });

            // Bound with the (still empty) list in the source, not its type: Mono's grid leaves the columns blank otherwise.
            _bindingSource.DataSource = _returnDetails;
            dgvDetails.DataSource = _bindingSource;
            // Edits are checked when the cell is left, not while typing.
            dgvDetails.CellEndEdit += DgvDetails_CellEndEdit;
        }

        /// <summary>
        /// افزودن ستون
        /// </summary>
        private void AddNumericColumn(string name, string headerText, int width, string? format = null, bool center = false, bool bold = false)
        {
            // Read-only columns share a light grey background that sets them apart from the yellow
            // editable column. center only switches the alignment from right to middle.
            var style = new DataGridViewCellStyle
            {
                BackColor = Color.FromArgb(240, 240, 240),
                Alignment = center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleRight
            };
            
            // Without a format, the cell shows the bound value's default string form.
            if (format != null)
                style.Format = format;
            
            if (bold)
                style.Font = new Font(AppFonts.Primary, 8.25F, FontStyle.Bold);

            // ReadOnly is fixed to true here. AddEditableColumn is the only method that adds a
            // writable column.
            dgvDetails.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = headerText,
                DataPropertyName = name,
                Width = width,
                ReadOnly = true,
                DefaultCellStyle = style
            });
        }
        
        /// <summary>
        /// افزودن ستون ویرایشی
        /// </summary>
        private void AddEditableColumn(string name, string headerText, int width, string? format = null, bool center = false)
        {
            // Same layout as AddNumericColumn, but light yellow, never bold and writable.
            var style = new DataGridViewCellStyle
            {
                BackColor = Color.LightYellow,
                Alignment = center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleRight
            };
            
            if (format != null)
                style.Format = format;

            dgvDetails.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = headerText,
                DataPropertyName = name,
                Width = width,
                ReadOnly = false,
                DefaultCellStyle = style
            });
        }

        /// <summary>
        /// مدیریت تغییرات سلول‌ها
        /// </summary>
        private void DgvDetails_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means a header cell, which has no bound item.
            if (e.RowIndex < 0) return;

            // The bound item is the view model itself, so a change made here changes the list that
            // SaveReturnAsync later reads.
            var row = dgvDetails.Rows[e.RowIndex].DataBoundItem as ReturnDetailViewModel;
            if (row == null) return;

            var colName = dgvDetails.Columns[e.ColumnIndex].Name;
            
            // اعتبارسنجی مقدار مرجوعی
            if (colName != CN.ReturnAm) return;

            // Keeps the return quantity within 0 and the original quantity. Example: original 5,
            // entered 7, corrected to 5.
            if (row.ReturnAm < 0)
            {
                // The entered value is already in the view model when this event fires. The bad
                // entry is overwritten after the fact and the user is warned.
                row.ReturnAm = 0;
                DialogHelper.ShowWarning("مقدار مرجوعی نمی‌تواند منفی باشد.", "خطا");
            }
            else if (row.ReturnAm > row.OriginalAm)
            {
                row.ReturnAm = row.OriginalAm;
                DialogHelper.ShowWarning($"مقدار مرجوعی نمی‌تواند بیشتر از مقدار اصلی ({row.OriginalAm.ToString(AppFormats.CurrencyWithComma)}) باشد.", "خطا");
            }

            // Redraws the grid so the corrected value appears in the cell.
            _bindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Both buttons go through RunSafe with the same caption and differ only in the flag passed
        /// to SaveReturnAsync.
        /// </summary>
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SaveOnlyAsync, "ثبت مرجوعی");
        }

        private void BtnSaveAndSend_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SaveAndSendAsync, "ثبت مرجوعی");
        }

        /// <summary>
        /// کنترل وضعیت بارگذاری
        /// </summary>
        private void LoadingState(bool isLoading)
        {
            // The marquee bar is visible only while work runs.
            progressBar.Visible = isLoading;
            // Disabling the grid and the button panel while work runs keeps edits and a second
            // save out until it finishes.
            dgvDetails.Enabled = !isLoading;
            pnlButtons.Enabled = !isLoading;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components first, then passes control to the base form.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a header group of read-only text boxes, the grid panel, a thin
        /// marquee bar and the button row. The fill panel is added to the form first, so WinForms
        /// docks the bottom and top panels before it and the grid panel takes the space they leave.
        /// Cancel sets DialogResult to Cancel before closing.
        /// </summary>
        private void InitializeComponent()
        {
            pnlHeader = new Panel();
            grpInvoiceInfo = new GroupBox();
            lblTotalVat = new Label();
            txtTotalVat = new TextBox();
            lblTotalBill = new Label();
            txtTotalBill = new TextBox();
            lblBuyerName = new Label();
            txtBuyerName = new TextBox();
            lblTaxId = new Label();
            txtTaxId = new TextBox();
            lblDate = new Label();
            txtDate = new TextBox();
            lblInvoiceNumber = new Label();
            txtInvoiceNumber = new TextBox();
            pnlGrid = new Panel();
            dgvDetails = new DataGridViewTotals();
            pnlButtons = new Panel();
            btnCancel = new Button();
            btnSaveAndSend = new Button();
            btnSave = new Button();
            progressBar = new ProgressBar();

            pnlHeader.SuspendLayout();
            grpInvoiceInfo.SuspendLayout();
            pnlGrid.SuspendLayout();
            ((ISupportInitialize)dgvDetails).BeginInit();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            
            pnlHeader.Controls.Add(grpInvoiceInfo);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = CN.TL;
            pnlHeader.Padding = new Padding(10);
            pnlHeader.Size = new Size(1024, 110);
            pnlHeader.TabIndex = 1;
            
            grpInvoiceInfo.Controls.Add(lblTotalVat);
            grpInvoiceInfo.Controls.Add(txtTotalVat);
            grpInvoiceInfo.Controls.Add(lblTotalBill);
            grpInvoiceInfo.Controls.Add(txtTotalBill);
            grpInvoiceInfo.Controls.Add(lblBuyerName);
            grpInvoiceInfo.Controls.Add(txtBuyerName);
            grpInvoiceInfo.Controls.Add(lblTaxId);
            grpInvoiceInfo.Controls.Add(txtTaxId);
            grpInvoiceInfo.Controls.Add(lblDate);
            grpInvoiceInfo.Controls.Add(txtDate);
            grpInvoiceInfo.Controls.Add(lblInvoiceNumber);
            grpInvoiceInfo.Controls.Add(txtInvoiceNumber);
            grpInvoiceInfo.Dock = DockStyle.Fill;
            grpInvoiceInfo.Font = new Font(AppFonts.Primary, 9.2F, FontStyle.Bold);
            grpInvoiceInfo.Location = new Point(10, 10);
            grpInvoiceInfo.Name = CN.CK;
            grpInvoiceInfo.Padding = new Padding(10);
            grpInvoiceInfo.Size = new Size(1004, 90);
            grpInvoiceInfo.TabIndex = 0;
            grpInvoiceInfo.TabStop = false;
            grpInvoiceInfo.Text = "اطلاعات فاکتور اصلی:";
            
            lblTotalVat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTotalVat.Location = new Point(129, 55);
            lblTotalVat.Name = CN.TR;
            lblTotalVat.Size = new Size(50, 23);
            lblTotalVat.TabIndex = 0;
            lblTotalVat.Text = "شماره سند:";
            lblTotalVat.TextAlign = ContentAlignment.MiddleRight;
            
            txtTotalVat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtTotalVat.BackColor = SystemColors.Control;
            txtTotalVat.Location = new Point(13, 55);
            txtTotalVat.Name = CN.Tr;
            txtTotalVat.ReadOnly = true;
            txtTotalVat.Size = new Size(110, 22);
            txtTotalVat.TabIndex = 1;
            
            lblTotalBill.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTotalBill.Location = new Point(129, 23);
            lblTotalBill.Name = CN.TQ;
            lblTotalBill.Size = new Size(75, 23);
            lblTotalBill.TabIndex = 2;
            lblTotalBill.Text = "کد شناسایی:";
            lblTotalBill.TextAlign = ContentAlignment.MiddleRight;
            
            txtTotalBill.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtTotalBill.BackColor = SystemColors.Control;
            txtTotalBill.Location = new Point(13, 23);
            txtTotalBill.Name = CN.Tq;
            txtTotalBill.ReadOnly = true;
            txtTotalBill.Size = new Size(110, 22);
            txtTotalBill.TabIndex = 3;
            
            lblBuyerName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblBuyerName.Location = new Point(655, 23);
            lblBuyerName.Name = CN.TP;
            lblBuyerName.Size = new Size(75, 23);
            lblBuyerName.TabIndex = 4;
            lblBuyerName.Text = "نام خریدار:";
            lblBuyerName.TextAlign = ContentAlignment.MiddleRight;
            
            txtBuyerName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtBuyerName.BackColor = SystemColors.Control;
            txtBuyerName.Location = new Point(331, 23);
            txtBuyerName.Name = CN.Tp;
            txtBuyerName.ReadOnly = true;
            txtBuyerName.Size = new Size(318, 22);
            txtBuyerName.TabIndex = 5;
            
            lblTaxId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTaxId.Location = new Point(606, 55);
            lblTaxId.Name = CN.TO;
            lblTaxId.Size = new Size(146, 23);
            lblTaxId.TabIndex = 6;
            lblTaxId.Text = "کد شناسایی حافظه مالیاتی:";
            lblTaxId.TextAlign = ContentAlignment.MiddleRight;
            
            txtTaxId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtTaxId.BackColor = SystemColors.Control;
            txtTaxId.Font = new Font(AppFonts.Primary, 9.2F);
            txtTaxId.Location = new Point(331, 55);
            txtTaxId.Name = CN.To;
            txtTaxId.ReadOnly = true;
            txtTaxId.Size = new Size(269, 22);
            txtTaxId.TabIndex = 7;
            
            lblDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDate.Location = new Point(902, 55);
            lblDate.Name = CN.TN;
            lblDate.Size = new Size(40, 23);
            lblDate.TabIndex = 8;
            lblDate.Text = "تاریخ:";
            lblDate.TextAlign = ContentAlignment.MiddleRight;
            
            txtDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDate.BackColor = SystemColors.Control;
            txtDate.Location = new Point(785, 55);
            txtDate.Name = CN.Tn;
            txtDate.ReadOnly = true;
            txtDate.Size = new Size(111, 22);
            txtDate.TabIndex = 9;
            
            lblInvoiceNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInvoiceNumber.Location = new Point(902, 23);
            lblInvoiceNumber.Name = CN.TM;
            lblInvoiceNumber.Size = new Size(98, 23);
            lblInvoiceNumber.TabIndex = 10;
            lblInvoiceNumber.Text = "شماره فاکتور اصلی:";
            lblInvoiceNumber.TextAlign = ContentAlignment.MiddleRight;
            
            txtInvoiceNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInvoiceNumber.BackColor = SystemColors.Control;
            txtInvoiceNumber.Location = new Point(785, 23);
            txtInvoiceNumber.Name = CN.Tm;
            txtInvoiceNumber.ReadOnly = true;
            txtInvoiceNumber.Size = new Size(111, 22);
            txtInvoiceNumber.TabIndex = 11;
            
            pnlGrid.Controls.Add(dgvDetails);
            pnlGrid.Dock = DockStyle.Fill;
            pnlGrid.Location = new Point(0, 110);
            pnlGrid.Name = CN.XG;
            pnlGrid.Padding = new Padding(10);
            pnlGrid.Size = new Size(1024, 386);
            pnlGrid.TabIndex = 0;
            
            // تنظیمات DataGridView
            dgvDetails.AllowUserToAddRows = false;
            dgvDetails.AllowUserToDeleteRows = false;
            dgvDetails.AllowUserToOrderColumns = true;
            dgvDetails.BackgroundColor = SystemColors.Window;
            dgvDetails.BorderStyle = BorderStyle.FixedSingle;
            dgvDetails.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                BackColor = Color.FromArgb(143, 184, 200),
                Font = new Font(AppFonts.Primary, 9.2F, FontStyle.Bold),
                ForeColor = Color.Black,
                SelectionBackColor = Color.FromArgb(128, 169, 185),
                SelectionForeColor = Color.Black,
                WrapMode = DataGridViewTriState.True
            };
            dgvDetails.ColumnHeadersHeight = 30;
            dgvDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvDetails.Dock = DockStyle.Fill;
            dgvDetails.EnableHeadersVisualStyles = false;
            dgvDetails.Font = new Font(AppFonts.Primary, 9.2F);
            dgvDetails.Location = new Point(10, 10);
            dgvDetails.Name = CN.Xg;
            dgvDetails.RightToLeft = RightToLeft.Yes;
            dgvDetails.RowHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                BackColor = Color.FromArgb(143, 184, 200),
                Font = new Font(AppFonts.Primary, 9.2F),
                ForeColor = Color.Black,
                SelectionBackColor = Color.FromArgb(128, 169, 185),
                SelectionForeColor = Color.Black,
                WrapMode = DataGridViewTriState.True
            };
            dgvDetails.RowHeadersWidth = 30;
            dgvDetails.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvDetails.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvDetails.Size = new Size(1004, 366);
            dgvDetails.TabIndex = 0;
            dgvDetails.TotalRowBackColor = Color.Empty;
            dgvDetails.TotalRowFont = new Font(AppFonts.Primary, 9.2F);
            dgvDetails.TotalRowForeColor = Color.Empty;
            dgvDetails.TotalRowHeight = 25;
            
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnSaveAndSend);
            pnlButtons.Controls.Add(btnSave);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(0, 501);
            pnlButtons.Name = CN.XH;
            pnlButtons.Padding = new Padding(10);
            pnlButtons.Size = new Size(1024, 60);
            pnlButtons.TabIndex = 3;
            
            btnCancel.BackColor = Color.LightCoral;
            btnCancel.Font = new Font(AppFonts.Primary, 9.2F, FontStyle.Bold);
            btnCancel.Location = new Point(13, 13);
            btnCancel.Name = CN.Xh;
            btnCancel.Size = new Size(120, 35);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "❌ انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += (s, m) => { DialogResult = DialogResult.Cancel; Close(); };
            
            btnSaveAndSend.BackColor = Color.LightSkyBlue;
            btnSaveAndSend.Font = new Font(AppFonts.Primary, 9.2F, FontStyle.Bold);
            btnSaveAndSend.Location = new Point(285, 13);
            btnSaveAndSend.Name = CN.Xi;
            btnSaveAndSend.Size = new Size(160, 35);
            btnSaveAndSend.TabIndex = 1;
            btnSaveAndSend.Text = "📤 ثبت و ارسال فاکتور";
            btnSaveAndSend.UseVisualStyleBackColor = false;
            btnSaveAndSend.Click += BtnSaveAndSend_Click;
            
            btnSave.BackColor = Color.LightGreen;
            btnSave.Font = new Font(AppFonts.Primary, 9.2F, FontStyle.Bold);
            btnSave.Location = new Point(139, 13);
            btnSave.Name = CN.lU;
            btnSave.Size = new Size(140, 35);
            btnSave.TabIndex = 2;
            btnSave.Text = "✅ ثبت فاکتور (فقط ذخیره)";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += BtnSave_Click;
            
            progressBar.Dock = DockStyle.Bottom;
            progressBar.Location = new Point(0, 496);
            progressBar.MarqueeAnimationSpeed = 30;
            progressBar.Name = CN.vs;
            progressBar.Size = new Size(1024, 5);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 2;
            progressBar.Visible = false;
            
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1024, 561);
            Controls.Add(pnlGrid);
            Controls.Add(pnlHeader);
            Controls.Add(progressBar);
            Controls.Add(pnlButtons);
            this.Font = new Font(AppFonts.Primary, 9.2F);
            MinimumFormSize = new Size(1040, 600);
            this.MinimumSize = new Size(1040, 600);
            Name = CN.yq;
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ثبت مرجوعی - فاکتورهای دریافتی از سازمان مودیان";
            WindowState = FormWindowState.Maximized;

            pnlHeader.ResumeLayout(false);
            grpInvoiceInfo.ResumeLayout(false);
            grpInvoiceInfo.PerformLayout();
            pnlGrid.ResumeLayout(false);
            ((ISupportInitialize)dgvDetails).EndInit();
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Entry point for the save-only button.
        /// </summary>
        private async Task SaveOnlyAsync()
        {
            await SaveReturnAsync(false);
        }

        private async Task SaveAndSendAsync()
        {
            await SaveReturnAsync(true);
        }

        /// <summary>
        /// Saves the return first and only then, if asked, sends it. A failed send leaves the saved
        /// record in place, so the user is told it was recorded. The form closes with OK after any
        /// successful save, even when the send prompt is declined or the saved invoice can't be
        /// reloaded.
        /// </summary>
        private async Task SaveReturnAsync(bool sendToTaxOrganization)
        {
            try
            {
                // Locks the grid so quantities can't change while the save reads from the list.
                LoadingState(true);

                // Only rows with a positive quantity become return lines. Zeroed rows are left out
                // rather than saved as empty lines.
                var returnRows = _returnDetails.Where(m => m.ReturnAm > 0).ToList();

                // بررسی اینکه حداقل یک ردیف با مقدار مرجوعی وجود داشته باشد
                if (returnRows.Count == 0)
                {
                    DialogHelper.ShowWarning(
                        "هیچ ردیفی با مقدار مرجوعی تعریف نشده است.\n" +
                        "لطفا حداقل یک ردیف را انتخاب کنید.",
                        "خطا");
                    // Returning from inside try still runs finally, so the grid and buttons are
                    // unlocked and the user can correct the quantities.
                    return;
                }

                // بررسی اینکه همه ردیف‌ها نباید کاملاً مرجوع شوند
                var allRowsFullyReturned = _returnDetails.All(m => Math.Abs(m.ReturnAm - m.OriginalAm) < 0.0001);
                // Runs over every row, not only the returned ones, with a small tolerance for
                // floating-point error. Example: originals 3 and 2 with returns 3 and 2 are
                // refused; returns 3 and 0 pass, and only the first becomes a line. A row whose
                // original quantity is 0 counts as fully returned.
                if (allRowsFullyReturned)
                {
                    DialogHelper.ShowWarning(
                        "همه ردیف‌ها به صورت کامل مرجوع شده‌اند.\n" +
                        "حداقل یک ردیف باید باقی بماند یا مقادیر را کاهش دهید.",
                        "خطا");
                    return;
                }

                // تبدیل به Model
                var returnDetails = returnRows.Select(ToTaxInvoiceDetails).ToList();

                // ذخیره تنها فاکتور مرجوعی
                var returnInvoiceId = await _taxInvoiceService.CreateReturnRecordAsync(_invoice.Id, returnDetails);

                // No id means nothing was created. The form stays open with its entries so the
                // user can retry.
                if (!returnInvoiceId.HasValue)
                {
                    DialogHelper.ShowWarning("خطا در ثبت مرجوعی. لطفا مجددا تلاش کنید.", "خطا");
                    return;
                }

                // در صورت sendToTaxOrganization، ارسال به سازمان
                if (sendToTaxOrganization)
                {
                    if (DialogHelper.ShowQuestion("آیا می‌خواهید فاکتور مرجوعی به سازمان امور مالیاتی ارسال شود؟", "تایید"))
                    {
                        // The send uses the invoice reloaded by its new id, not the lines built in
                        // memory here. A null result skips sending without any message.
                        var returnInvoice = await _taxInvoiceService.GetInvoiceByIdAsync(returnInvoiceId.Value);
                        if (returnInvoice != null)
                        {
                            // ارسال به سازمان مودیان
                            var sendResult = await _taxService.SendInvoiceAsync(returnInvoice);
                            // Both messages say the goods were deducted. The send result only
                            // decides which dialog appears and whether its Message is shown.
                            if (sendResult.Success)
                            {
                                DialogHelper.ShowSuccess("فاکتور مرجوعی با موفقیت به سازمان مودیان ارسال شد و از موجودی کالاها کسر گردید.", "موفقیت");
                            }
                            else
                            {
                                DialogHelper.ShowWarning($"فاکتور مرجوعی با موفقیت ثبت شد و از موجودی کالاها کسر گردید، اما در ارسال به سازمان مودیان خطا رخ داد: {sendResult.Message}", "هشدار");
                            }
                        }
                    }
                }
                else
                {
                    DialogHelper.ShowSuccess("فاکتور مرجوعی با موفقیت ثبت شد (ارسال نشده است).", "موفقیت");
                }

                // Reached after any successful save, whichever send branch ran, so OK tells the
                // caller that a return was recorded.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception, including one from the send, lands here. By then the return may
                // already be saved, yet the form stays open.
                AppLogger.LogError(ex);
                DialogHelper.ShowError($"خطا در ثبت مرجوعی: {ex.Message}", "خطا");
            }
            finally
            {
                LoadingState(false);
            }
        }

        // متد کمکی برای تبدیل ReturnDetailViewModel به TaxInvoiceDetails
        private TaxInvoiceDetails ToTaxInvoiceDetails(ReturnDetailViewModel m)
        {
            // Fee and rate come from the original row, and the amounts from the return fields. The
            // new row gets no Id, so it is a separate record. Extra fields are copied only when
            // the original row is found in the invoice's own detail collection.
            var originalRow = _invoice.TaxInvoiceDetails.FirstOrDefault(d => d.Id == m.OriginalDetailId);
            // The note and the item fields Sstid, Sstt and Mu are carried over as shown in the
            // grid.
            var result = new TaxInvoiceDetails
            {
                Sstid = m.Sstid,
                Sstt = m.Sstt,
                Am = m.ReturnAm,
                Mu = m.Mu,
                Fee = m.OriginalFee,
                Prdis = m.ReturnPrdis,
                Dis = m.ReturnDis,
                Adis = m.ReturnAdis,
                Vra = m.OriginalVra,
                Vam = m.ReturnVam,
                Tsstam = m.ReturnTsstam,
                InvoiceDetailNote = m.InvoiceDetailNote
            };
            
            // کپی فیلدهای اضافی (ImageUrl, CatalogCode, و غیره)
            if (originalRow != null)
            {
                // The lookup is against _invoice.TaxInvoiceDetails, not the list loaded from the
                // service. A row missing there keeps only the fields set above.
                result.CopyAdditionalFieldsFrom(originalRow);
            }
            
            return result;
        }
    }
}
