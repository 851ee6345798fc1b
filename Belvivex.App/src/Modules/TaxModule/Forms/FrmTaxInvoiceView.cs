/*
 * Shows one tax invoice without letting anything be edited. The header comes from the TaxInvoices
 * object passed to SetInvoice, and the buyer name and detail lines come from ITaxInvoiceService.
 * The constructor starts LoadDataAsync. That method checks a permission, rejects a missing
 * invoice, prepares the header boxes, combos and grid in a fixed order, and then hands off to
 * LoadInvoiceAsync to copy values in. The steps share _invoice, _details and
 * _detailsBindingSource; the grid is attached to the binding source once, and after that only the
 * source's DataSource changes. ToggleLoading wraps the async part so the grid and footer are
 * disabled while the service calls run.
 */
using Belvivex.App.Constants;
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.Utilities;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Belvivex.App.Modules.TaxModule.Enums.TaxEnums;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    /// <summary>
    /// Read-only view of one tax invoice. Nothing on it writes back, and the only action is
    /// closing. The caller must hand over the invoice with SetInvoice before LoadDataAsync reads
    /// it.
    /// </summary>
    public class FrmTaxInvoiceView : BaseForm
    {
        /// <summary>
        /// Used only inside LoadInvoiceAsync, for the buyer name and the detail lines, both looked
        /// up by _invoice.Id.
        /// </summary>
        private readonly ITaxInvoiceService _invoiceService;
        /// <summary>
        /// Attached to the grid once in ConfigureDetailsGrid. Later loads replace only its
        /// DataSource, so the columns and totals setup stays in place.
        /// </summary>
        private readonly BindingSource _detailsBindingSource = new();
        /// <summary>
        /// Stays null until SetInvoice runs. LoadDataAsync treats null as "no invoice" and closes
        /// the form.
        /// </summary>
        private TaxInvoices? _invoice;
        /// <summary>
        /// The view models currently bound to the grid. Each load builds a new list instead of
        /// editing this one.
        /// </summary>
        private List<PreparationDetailViewModel> _details = new();

        public FrmTaxInvoiceView(ITaxInvoiceService taxInvoiceService)
        {
            // Has to run first, because every load step writes to controls that the designer code
            // creates.
            InitializeComponent();
            _invoiceService = taxInvoiceService;
            // LoadDataAsync reads _invoice, so SetInvoice has to have been called by the time it
            // runs. If not, the form shows an error and closes.
            this.RunWithHiddenLoading(LoadDataAsync);
        }

        /// <summary>
        /// Only stores the reference. Calling this after loading has run does not refresh the
        /// controls.
        /// </summary>
        public void SetInvoice(TaxInvoices invoice)
        {
            _invoice = invoice;
        }

        private async Task LoadDataAsync()
        {
            // Without the permission, the method stops before any control or grid is configured.
            // The warning and close are queued on Shown inside CheckPermission.
            if (!CheckPermission(PermissionKeys.InvoiceView))
                return;

            if (_invoice == null)
            {
                DialogHelper.ShowError("فاکتور یافت نشد", AppConstApiKey.ErrorTitle);
                // Closes right away from inside the load. The permission path instead waits for
                // Shown before closing.
                Close();
                return;
            }

            // The order matters. The combos need their DataSource before LoadInvoiceAsync sets
            // SelectedValue, and the grid needs its columns and binding source before rows are
            // assigned.
            ConfigureHeaderControls();
            BindHeaderComboBoxes();
            ConfigureDetailsGrid();
            // Awaited last, so values arrive only after every control has its data source and
            // columns.
            await LoadInvoiceAsync();
        }

        /// <summary>
        /// Relies on LoadDataAsync having rejected a null _invoice, which is why the null-forgiving
        /// operator is used. If a step throws, fields filled before it keep their values and the
        /// grid keeps its previous rows.
        /// </summary>
        private async Task LoadInvoiceAsync()
        {
            try
            {
                // The finally block turns this off again, so a failing service call still leaves
                // the form usable.
                ToggleLoading(true);

                // Load Header Data
                tbxInvoiceNo.Text = _invoice!.InvoiceNumber.ToString();
                // The stored text is copied as-is, with no date formatting applied here.
                tbxInvoiceTaxId.Text = _invoice.InvoiceFdate;
                tbxTaxId.Text = _invoice.Taxid ?? AppConstApiKey.Empty;
                tbxIrTaxId.Text = _invoice.Irtaxid ?? AppConstApiKey.Empty;
                // The nullable number is cast to InvoiceSubject and shown by name through
                // AppEnumHelper. A null leaves the box blank instead of naming an enum member.
                tbxIns.Text = _invoice.Ins is not null ? AppEnumHelper.GetName((InvoiceSubject)_invoice.Ins) : AppConstApiKey.Empty;
                // The first awaited call. If it throws, the header fields assigned above are
                // already filled.
                var buyerName = await _invoiceService.GetBuyerNameAsync(_invoice.Id);
                // Both halves fall back to AppConstApiKey.Null. The "-" case below uses
                // IsNullOrWhiteSpace, so it is chosen only when both resulting values are blank.
                var buyerCode = _invoice.Bid ?? AppConstApiKey.Null;
                var buyerName_ = buyerName ?? AppConstApiKey.Null;
                // Joins code and name, then trims spaces and hyphens so a missing half leaves no
                // stray separator. For example, code "123" with an empty name gives "123 - ",
                // which is shown as "123". The trim also strips hyphens at either end of the code
                // or name themselves.
                tbxBidName.Text = string.IsNullOrWhiteSpace(buyerCode) && string.IsNullOrWhiteSpace(buyerName_)
                    ? "-"
                    : $"{buyerCode} - {buyerName_}".Trim(' ', '-');
                // These three free-text fields fall back to AppConstApiKey.Null, while the two tax
                // id boxes above use AppConstApiKey.Empty.
                tbxInvoiceNote.Text = _invoice.InvoiceNote ?? AppConstApiKey.Null;
                tbxNti1.Text = _invoice.Nti1 ?? AppConstApiKey.Null;
                tbxNti2.Text = _invoice.Nti2 ?? AppConstApiKey.Null;

                // Set Combo Values
                if (_invoice.Inty is not null)
                    cbxInvoiceType.SelectedValue = (InvoiceElectronicType)_invoice.Inty.Value;
                // Each combo is assigned only when its source value is present. Otherwise it keeps
                // whatever item the data binding selected.
                if (_invoice.Inp is not null)
                    cbxInvoicePattern.SelectedValue = (InvoicePattern)_invoice.Inp.Value;
                if (_invoice.Setm is not null)
                    cbxSettlementType.SelectedValue = (SettlementType)_invoice.Setm.Value;

                // All five amount boxes take their values from this one settlement object.
                // SetValue writes them with the digit grouping switched on in
                // ConfigureHeaderControls.
                var settlement = _invoice.GetSettlementDisplay();
                NumberGroupings.SetValue(tbxCashPayment, settlement.CashPayment);
                NumberGroupings.SetValue(tbxProductFromCash, settlement.ProductFromCash);
                NumberGroupings.SetValue(tbxVatFromCash, settlement.VatFromCash);
                NumberGroupings.SetValue(tbxProductFromCredit, settlement.ProductFromCredit);
                NumberGroupings.SetValue(tbxVatFromCredit, settlement.VatFromCredit);

                // Load Details
                var details = await _invoiceService.GetInvoiceDetailsAsync(_invoice.Id);

                // Null amounts become zero before InitializeFromExisting, so a line with missing
                // figures still shows and adds 0 to the column totals. Am is the only double here,
                // hence 0.0.
                _details = details.Select(m =>
                {
                    // Descriptive fields are copied straight across. The numeric ones go through
                    // InitializeFromExisting below.
                    var viewModel = new PreparationDetailViewModel
                    {
                        Id = m.Id,
                        Sstid = m.Sstid,
                        Sstt = m.Sstt,
                        Mu = m.Mu,
                        UnitName = m.UnitName,
                        InvoiceDetailNote = m.InvoiceDetailNote
                    };
                    // The arguments are positional, in this order: Am, Fee, Dis, Vra, Prdis, Adis,
                    // Vam, Tsstam, Vop, Cop. Reordering them would put figures under the wrong
                    // grid columns. Vop is passed but has no grid column.
                    viewModel.InitializeFromExisting(
                        m.Am ?? 0.0,
                        m.Fee ?? 0,
                        m.Dis ?? 0,
                        m.Vra ?? 0,
                        m.Prdis ?? 0,
                        m.Adis ?? 0,
                        m.Vam ?? 0,
                        m.Tsstam ?? 0,
                        m.Vop ?? 0,
                        m.Cop ?? 0
                    );
                    // Without ToList the projection would be deferred, and the grid would rebuild
                    // view models on every enumeration.
                    return viewModel;
                }).ToList();
                // Replaces the placeholder type set in ConfigureDetailsGrid with the real rows.
                // ResetBindings(false) makes the grid re-read the list, since only the data
                // changed and not the schema.
                _detailsBindingSource.DataSource = _details;
                _detailsBindingSource.ResetBindings(false);
            }
            catch (Exception ex)
            {
                // Shows the exception message to the user after logging it. The finally block
                // clears the loading state on both paths.
                AppLogger.LogError(ex);
                // The user sees the fixed error text with the exception message appended.
                DialogHelper.ShowError(AppConstApiKey.ErrorMessage + ex.Message, AppConstApiKey.ErrorTitle);
            }
            finally
            {
                ToggleLoading(false);
            }
        }

        /// <summary>
        /// Returns whether the user may proceed. On false, the user-facing reaction is deferred
        /// rather than done here.
        /// </summary>
        private bool CheckPermission(string permissionKey)
        {
            if (!PermissionService.Check(permissionKey))
            {
                // Queued on Shown so the warning and Close run once the form is on screen, not
                // during construction. A denied user sees the empty form briefly.
                Shown += (_, _) =>
                {
                    CustomMessageBox.Show("شما دسترسی به مشاهده این صورتحساب را ندارید.", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                };
                // Returns before Shown fires, so LoadDataAsync exits while the queued handler is
                // still waiting.
                return false;
            }
            return true;
        }

        /// <summary>
        /// The designer already marks several top-row boxes ReadOnly. This method covers the header
        /// panel's note, the two extra note boxes, the subject box and the amount boxes.
        /// </summary>
        private void ConfigureHeaderControls()
        {
            // Disabled rather than only read-only, unlike the note boxes next to it, so it also
            // cannot take focus.
            tbxIns.Enabled = false;
            tbxNti1.ReadOnly = true;
            tbxNti2.ReadOnly = true;
            tbxInvoiceNote.ReadOnly = true;
            tbxCashPayment.ReadOnly = true;
            tbxProductFromCash.ReadOnly = true;
            tbxVatFromCash.ReadOnly = true;
            tbxProductFromCredit.ReadOnly = true;
            tbxVatFromCredit.ReadOnly = true;
            // The amount boxes are both ReadOnly and disabled. NumberGroupings.Enable is still
            // applied to them so SetValue can show grouped digits.
            tbxCashPayment.Enabled = false;
            tbxProductFromCash.Enabled = false;
            tbxVatFromCash.Enabled = false;
            tbxProductFromCredit.Enabled = false;
            tbxVatFromCredit.Enabled = false;
            NumberGroupings.Enable(tbxCashPayment);
            NumberGroupings.Enable(tbxProductFromCash);
            NumberGroupings.Enable(tbxVatFromCash);
            NumberGroupings.Enable(tbxProductFromCredit);
            NumberGroupings.Enable(tbxVatFromCredit);
        }

        /// <summary>
        /// LoadInvoiceAsync sets SelectedValue to enum values. For a selection to take, the item
        /// property named by ValueMember must hold values equal to those enum values.
        /// </summary>
        private void BindHeaderComboBoxes()
        {
            cbxInvoiceType.DataSource = AppEnumHelper.GetEnumItems<InvoiceElectronicType>();
            cbxInvoiceType.DisplayMember = AppConstApiKey.DisplayMember;
            cbxInvoiceType.ValueMember = AppConstApiKey.ValueMember;
            // Disabled so the user cannot change the displayed type. The same applies to the other
            // two combos.
            cbxInvoiceType.Enabled = false;
            cbxInvoicePattern.DataSource = AppEnumHelper.GetEnumItems<InvoicePattern>();
            cbxInvoicePattern.DisplayMember = AppConstApiKey.DisplayMember;
            cbxInvoicePattern.ValueMember = AppConstApiKey.ValueMember;
            cbxInvoicePattern.Enabled = false;
            cbxSettlementType.DataSource = AppEnumHelper.GetEnumItems<SettlementType>();
            cbxSettlementType.DisplayMember = AppConstApiKey.DisplayMember;
            cbxSettlementType.ValueMember = AppConstApiKey.ValueMember;
            cbxSettlementType.Enabled = false;
        }

        /// <summary>
        /// Sets the grid to view-only, adds fourteen explicit columns, picks the summed ones, and
        /// binds the grid to the binding source with a schema but no rows yet.
        /// </summary>
        private void ConfigureDetailsGrid()
        {
            // Only the columns added below appear. Clear() keeps a second call from duplicating
            // them.
            dgvPreparationDetails.AutoGenerateColumns = false;
            // ReadOnly, EditProgrammatically and the per-column ReadOnly in AddDetailColumn all
            // block user edits, and disabling add/delete hides the new-row line.
            dgvPreparationDetails.ReadOnly = true;
            dgvPreparationDetails.AllowUserToAddRows = false;
            dgvPreparationDetails.AllowUserToDeleteRows = false;
            dgvPreparationDetails.EditMode = DataGridViewEditMode.EditProgrammatically;
            dgvPreparationDetails.Columns.Clear();
            AddDetailColumn(nameof(PreparationDetailViewModel.Sstid), "کد کالا/خدمت", 120);
            AddDetailColumn(nameof(PreparationDetailViewModel.Sstt), "نام کالا/خدمت", 150);
            AddDetailColumn(nameof(PreparationDetailViewModel.Mu), "نوع واحد", 110, center: true);
            AddDetailColumn(nameof(PreparationDetailViewModel.Nu), "تعداد/مقدار", 70, "N0", center: true);
            AddDetailColumn(nameof(PreparationDetailViewModel.Am), "مبلغ واحد", 100, "N0");
            AddDetailColumn(nameof(PreparationDetailViewModel.Fee), "مبلغ کل", 110, "N0");
            AddDetailColumn(nameof(PreparationDetailViewModel.Dis), "تخفیف", 90, "N0");
            AddDetailColumn(nameof(PreparationDetailViewModel.Adis), "مالیات و عوارض", 110, "N0");
            AddDetailColumn(nameof(PreparationDetailViewModel.Vra), "نرخ مالیات", 80, "N0", center: true);
            AddDetailColumn(nameof(PreparationDetailViewModel.Vam), "مالیات", 100, "N0");
            // The only highlighted column, so the only one with the bold 8.25 font.
            AddDetailColumn(nameof(PreparationDetailViewModel.Prdis), "تخفیف قبل از مالیات", 110, "N0", highlight: true);
            AddDetailColumn(nameof(PreparationDetailViewModel.Tsstam), "مجموع پس از مالیات", 110, "N0");
            AddDetailColumn(nameof(PreparationDetailViewModel.Cop), "فی در شرایط", 110, "N0");
            AddDetailColumn(nameof(PreparationDetailViewModel.InvoiceDetailNote), "توضیحات", 170);
            // Totals are looked up by column Name, which AddDetailColumn sets equal to the
            // property name, so nameof keeps them in step. Am (unit amount) and Vra (rate) are
            // left out of the sums.
            dgvPreparationDetails.ShowTotals = true;
            // Cleared first so a repeated call does not list a column twice in the sums.
            dgvPreparationDetails.ColumnsToSum.Clear();
            dgvPreparationDetails.ColumnsToSum.AddRange(new[]
            {
                nameof(PreparationDetailViewModel.Nu),
                nameof(PreparationDetailViewModel.Fee),
                nameof(PreparationDetailViewModel.Dis),
                nameof(PreparationDetailViewModel.Adis),
                nameof(PreparationDetailViewModel.Vam),
                nameof(PreparationDetailViewModel.Prdis),
                nameof(PreparationDetailViewModel.Tsstam),
                nameof(PreparationDetailViewModel.Cop)
            });
            // A type as DataSource gives the grid the row schema with no rows until
            // LoadInvoiceAsync assigns the list.
            _detailsBindingSource.DataSource = typeof(List<PreparationDetailViewModel>);
            // Assigned after the binding source holds the list type, so the columns bind to known
            // properties from the start.
            dgvPreparationDetails.DataSource = _detailsBindingSource;
        }

        /// <summary>
        /// Builds one text column whose Name and DataPropertyName are the same property name. For
        /// example, ("Fee", header, 110, "N0") gives a 110-pixel column named Fee, which shows
        /// 1234567 as 1,234,567 in a culture that groups with commas.
        /// </summary>
        private void AddDetailColumn(string dataPropertyName, string headerText, int width, string? format = null, bool center = false, bool highlight = false)
        {
            // Each column gets its own style instance, so the bold font on a highlighted column
            // does not reach the others. The 8.25 bold size differs from the grid's 9.2 font.
            var style = new DataGridViewCellStyle
            {
                BackColor = Color.FromArgb(240, 240, 240),
                Alignment = center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft,
            };
            // With no format, as for the text columns, cells show the raw property text.
            if (format is not null)
                style.Format = format;
            if (highlight)
                style.Font = new Font(AppConstApiKey.FontName, 8.25f, FontStyle.Bold);
            // Columns appear in the order added. The grid is right-to-left, so the first column
            // added sits at the right edge.
            dgvPreparationDetails.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = dataPropertyName,
                HeaderText = headerText,
                DataPropertyName = dataPropertyName,
                Width = width,
                ReadOnly = true,
                DefaultCellStyle = style
            });
        }

        private void ToggleLoading(bool isLoading)
        {
            // The designer sets the bar to Marquee, so it animates without any progress value
            // being set.
            progressBarTop.Visible = isLoading;
            // The grid and footer are disabled while loading, so the close button cannot be
            // clicked mid-load.
            dgvPreparationDetails.Enabled = !isLoading;
            // Guards against calls before the designer has created the footer panel.
            if (panelFooter != null)
                panelFooter.Enabled = !isLoading;
        }

        /// <summary>
        /// Wired to btnCancel.Click in the designer, so the button labelled as cancel simply closes
        /// the view.
        /// </summary>
        private void BtnClose_Click(object? sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Disposes the optional component container when disposing is true, then lets the base
        /// form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Controls are added to the form in the order fill panel, header, top panel, progress bar,
        /// footer. WinForms docks the last-added controls first, so the two Top panels, the footer
        /// and the progress bar claim their edges, and the grid panel fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            panelTop = new System.Windows.Forms.Panel();
            tbxIrTaxId = new System.Windows.Forms.TextBox();
            lblTaxId = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            tbxTaxId = new System.Windows.Forms.TextBox();
            tbxBidName = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            tbxInvoiceNo = new System.Windows.Forms.TextBox();
            tbxInvoiceTaxId = new System.Windows.Forms.TextBox();
            panelHeader = new System.Windows.Forms.Panel();
            tbxInvoiceNote = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            tbxNti2 = new System.Windows.Forms.TextBox();
            label17 = new System.Windows.Forms.Label();
            tbxNti1 = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            tbxIns = new System.Windows.Forms.TextBox();
            tbxVatFromCredit = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            tbxCashPayment = new System.Windows.Forms.TextBox();
            label14 = new System.Windows.Forms.Label();
            tbxVatFromCash = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            tbxProductFromCredit = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            tbxProductFromCash = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            cbxSettlementType = new CustomComboBox();
            label10 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            cbxInvoicePattern = new CustomComboBox();
            label11 = new System.Windows.Forms.Label();
            cbxInvoiceType = new CustomComboBox();
            label1 = new System.Windows.Forms.Label();
            tabControlTop = new System.Windows.Forms.Panel();
            dgvPreparationDetails = new DataGridViewTotals();
            panelFooter = new System.Windows.Forms.Panel();
            btnCancel = new System.Windows.Forms.Button();
            progressBarTop = new System.Windows.Forms.ProgressBar();
            panelTop.SuspendLayout();
            panelHeader.SuspendLayout();
            tabControlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvPreparationDetails).BeginInit();
            panelFooter.SuspendLayout();
            SuspendLayout();
            // 
            // panelTop
            // 
            panelTop.Controls.Add(tbxIrTaxId);
            panelTop.Controls.Add(lblTaxId);
            panelTop.Controls.Add(label2);
            panelTop.Controls.Add(tbxTaxId);
            panelTop.Controls.Add(tbxBidName);
            panelTop.Controls.Add(label5);
            panelTop.Controls.Add(label7);
            panelTop.Controls.Add(label9);
            panelTop.Controls.Add(tbxInvoiceNo);
            panelTop.Controls.Add(tbxInvoiceTaxId);
            panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            panelTop.Location = new System.Drawing.Point(0, 0);
            panelTop.Name = "panelTop";
            panelTop.Padding = new System.Windows.Forms.Padding(10);
            panelTop.Size = new System.Drawing.Size(1024, 70);
            panelTop.TabIndex = 2;
            // 
            // tbxIrTaxId
            // 
            tbxIrTaxId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxIrTaxId.BackColor = System.Drawing.SystemColors.Control;
            tbxIrTaxId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxIrTaxId.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxIrTaxId.Location = new System.Drawing.Point(13, 37);
            tbxIrTaxId.Name = "tbxIrTaxId";
            tbxIrTaxId.ReadOnly = true;
            tbxIrTaxId.Size = new System.Drawing.Size(189, 20);
            tbxIrTaxId.TabIndex = 27;
            // 
            // lblTaxId
            // 
            lblTaxId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblTaxId.Location = new System.Drawing.Point(208, 37);
            lblTaxId.Name = "lblTaxId";
            lblTaxId.Size = new System.Drawing.Size(136, 23);
            lblTaxId.TabIndex = 26;
            lblTaxId.Text = "شماره حافظه مالیاتی";
            lblTaxId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.Location = new System.Drawing.Point(676, 8);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(61, 23);
            label2.TabIndex = 16;
            label2.Text = " شناسه خریدار";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxTaxId
            // 
            tbxTaxId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxTaxId.BackColor = System.Drawing.SystemColors.Control;
            tbxTaxId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxTaxId.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxTaxId.Location = new System.Drawing.Point(13, 9);
            tbxTaxId.Name = "tbxTaxId";
            tbxTaxId.ReadOnly = true;
            tbxTaxId.Size = new System.Drawing.Size(189, 20);
            tbxTaxId.TabIndex = 25;
            // 
            // tbxBidName
            // 
            tbxBidName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxBidName.BackColor = System.Drawing.SystemColors.Control;
            tbxBidName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxBidName.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxBidName.Location = new System.Drawing.Point(342, 8);
            tbxBidName.Name = "tbxBidName";
            tbxBidName.ReadOnly = true;
            tbxBidName.Size = new System.Drawing.Size(329, 20);
            tbxBidName.TabIndex = 17;
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label5.Location = new System.Drawing.Point(208, 9);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(105, 23);
            label5.TabIndex = 24;
            label5.Text = "شماره شناسه یکتا";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label7.Location = new System.Drawing.Point(898, 38);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(107, 23);
            label7.TabIndex = 20;
            label7.Text = "نوع صورتحساب";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            label9.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label9.Location = new System.Drawing.Point(898, 8);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(107, 23);
            label9.TabIndex = 22;
            label9.Text = "تاریخ صورتحساب";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxInvoiceNo
            // 
            tbxInvoiceNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxInvoiceNo.BackColor = System.Drawing.SystemColors.Control;
            tbxInvoiceNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxInvoiceNo.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxInvoiceNo.Location = new System.Drawing.Point(796, 8);
            tbxInvoiceNo.Name = "tbxInvoiceNo";
            tbxInvoiceNo.ReadOnly = true;
            tbxInvoiceNo.Size = new System.Drawing.Size(100, 20);
            tbxInvoiceNo.TabIndex = 23;
            // 
            // tbxInvoiceTaxId
            // 
            tbxInvoiceTaxId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxInvoiceTaxId.BackColor = System.Drawing.SystemColors.Control;
            tbxInvoiceTaxId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxInvoiceTaxId.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxInvoiceTaxId.Location = new System.Drawing.Point(796, 38);
            tbxInvoiceTaxId.Name = "tbxInvoiceTaxId";
            tbxInvoiceTaxId.ReadOnly = true;
            tbxInvoiceTaxId.Size = new System.Drawing.Size(100, 20);
            tbxInvoiceTaxId.TabIndex = 21;
            // 
            // panelHeader
            // 
            panelHeader.Controls.Add(tbxInvoiceNote);
            panelHeader.Controls.Add(label16);
            panelHeader.Controls.Add(tbxNti2);
            panelHeader.Controls.Add(label17);
            panelHeader.Controls.Add(tbxNti1);
            panelHeader.Controls.Add(label18);
            panelHeader.Controls.Add(tbxIns);
            panelHeader.Controls.Add(tbxVatFromCredit);
            panelHeader.Controls.Add(label15);
            panelHeader.Controls.Add(tbxCashPayment);
            panelHeader.Controls.Add(label14);
            panelHeader.Controls.Add(tbxVatFromCash);
            panelHeader.Controls.Add(label13);
            panelHeader.Controls.Add(tbxProductFromCredit);
            panelHeader.Controls.Add(label6);
            panelHeader.Controls.Add(tbxProductFromCash);
            panelHeader.Controls.Add(label8);
            panelHeader.Controls.Add(cbxSettlementType);
            panelHeader.Controls.Add(label10);
            panelHeader.Controls.Add(label12);
            panelHeader.Controls.Add(cbxInvoicePattern);
            panelHeader.Controls.Add(label11);
            panelHeader.Controls.Add(cbxInvoiceType);
            panelHeader.Controls.Add(label1);
            panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            panelHeader.Location = new System.Drawing.Point(0, 70);
            panelHeader.Name = "panelHeader";
            panelHeader.Padding = new System.Windows.Forms.Padding(10);
            panelHeader.Size = new System.Drawing.Size(1024, 135);
            panelHeader.TabIndex = 1;
            // 
            // tbxInvoiceNote
            // 
            tbxInvoiceNote.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxInvoiceNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxInvoiceNote.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxInvoiceNote.Location = new System.Drawing.Point(687, 103);
            tbxInvoiceNote.Name = "tbxInvoiceNote";
            tbxInvoiceNote.Size = new System.Drawing.Size(209, 20);
            tbxInvoiceNote.TabIndex = 39;
            // 
            // label16
            // 
            label16.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label16.Location = new System.Drawing.Point(898, 103);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(107, 23);
            label16.TabIndex = 40;
            label16.Text = "مالیات محاسبه شده";
            label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxNti2
            // 
            tbxNti2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxNti2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxNti2.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxNti2.Location = new System.Drawing.Point(13, 103);
            tbxNti2.MaxLength = 30;
            tbxNti2.Name = "tbxNti2";
            tbxNti2.Size = new System.Drawing.Size(189, 20);
            tbxNti2.TabIndex = 41;
            // 
            // label17
            // 
            label17.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label17.Location = new System.Drawing.Point(205, 103);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(75, 23);
            label17.TabIndex = 42;
            label17.Text = "مبلغ کل";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxNti1
            // 
            tbxNti1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxNti1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxNti1.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxNti1.Location = new System.Drawing.Point(342, 103);
            tbxNti1.MaxLength = 30;
            tbxNti1.Name = "tbxNti1";
            tbxNti1.Size = new System.Drawing.Size(189, 20);
            tbxNti1.TabIndex = 43;
            // 
            // label18
            // 
            label18.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label18.Location = new System.Drawing.Point(536, 103);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(93, 23);
            label18.TabIndex = 44;
            label18.Text = "";
            label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxIns
            // 
            tbxIns.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxIns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxIns.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxIns.Location = new System.Drawing.Point(687, 71);
            tbxIns.MaxLength = 30;
            tbxIns.Name = "tbxIns";
            tbxIns.ReadOnly = true;
            tbxIns.Size = new System.Drawing.Size(209, 20);
            tbxIns.TabIndex = 38;
            // 
            // tbxVatFromCredit
            // 
            tbxVatFromCredit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxVatFromCredit.BackColor = System.Drawing.SystemColors.Control;
            tbxVatFromCredit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxVatFromCredit.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxVatFromCredit.Location = new System.Drawing.Point(13, 71);
            tbxVatFromCredit.Name = "tbxVatFromCredit";
            tbxVatFromCredit.ReadOnly = true;
            tbxVatFromCredit.Size = new System.Drawing.Size(189, 20);
            tbxVatFromCredit.TabIndex = 33;
            // 
            // label15
            // 
            label15.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label15.Location = new System.Drawing.Point(205, 71);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(107, 23);
            label15.TabIndex = 32;
            label15.Text = "مالیات خرید نقدی";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxCashPayment
            // 
            tbxCashPayment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxCashPayment.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxCashPayment.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxCashPayment.Location = new System.Drawing.Point(13, 8);
            tbxCashPayment.Name = "tbxCashPayment";
            tbxCashPayment.Size = new System.Drawing.Size(189, 20);
            tbxCashPayment.TabIndex = 31;
            // 
            // label14
            // 
            label14.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label14.Location = new System.Drawing.Point(205, 8);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(107, 23);
            label14.TabIndex = 30;
            label14.Text = "خرید نقدی به شرط مالیات";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxVatFromCash
            // 
            tbxVatFromCash.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxVatFromCash.BackColor = System.Drawing.SystemColors.Control;
            tbxVatFromCash.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxVatFromCash.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxVatFromCash.Location = new System.Drawing.Point(342, 71);
            tbxVatFromCash.Name = "tbxVatFromCash";
            tbxVatFromCash.ReadOnly = true;
            tbxVatFromCash.Size = new System.Drawing.Size(189, 20);
            tbxVatFromCash.TabIndex = 21;
            // 
            // label13
            // 
            label13.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label13.Location = new System.Drawing.Point(536, 71);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(143, 23);
            label13.TabIndex = 20;
            label13.Text = "توضیحات صورتحساب";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxProductFromCredit
            // 
            tbxProductFromCredit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxProductFromCredit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxProductFromCredit.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxProductFromCredit.Location = new System.Drawing.Point(13, 39);
            tbxProductFromCredit.Name = "tbxProductFromCredit";
            tbxProductFromCredit.ReadOnly = true;
            tbxProductFromCredit.Size = new System.Drawing.Size(189, 20);
            tbxProductFromCredit.TabIndex = 11;
            // 
            // label6
            // 
            label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label6.Location = new System.Drawing.Point(205, 39);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(107, 23);
            label6.TabIndex = 10;
            label6.Text = "توضیحات اختیاری";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxProductFromCash
            // 
            tbxProductFromCash.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tbxProductFromCash.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxProductFromCash.Font = new System.Drawing.Font("Tahoma", 9.2F);
            tbxProductFromCash.Location = new System.Drawing.Point(342, 39);
            tbxProductFromCash.Name = "tbxProductFromCash";
            tbxProductFromCash.ReadOnly = true;
            tbxProductFromCash.Size = new System.Drawing.Size(189, 20);
            tbxProductFromCash.TabIndex = 9;
            // 
            // label8
            // 
            label8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label8.Location = new System.Drawing.Point(536, 39);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(143, 23);
            label8.TabIndex = 8;
            label8.Text = "توضیحات اختیاری دوم";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSettlementType
            // 
            cbxSettlementType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cbxSettlementType.BackColor = System.Drawing.SystemColors.ControlLight;
            cbxSettlementType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cbxSettlementType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxSettlementType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxSettlementType.Font = new System.Drawing.Font("Tahoma", 9.2F);
            cbxSettlementType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cbxSettlementType.FormattingEnabled = true;
            cbxSettlementType.IntegralHeight = false;
            cbxSettlementType.ItemHeight = 19;
            cbxSettlementType.Location = new System.Drawing.Point(342, 8);
            cbxSettlementType.MaxDropDownItems = 15;
            cbxSettlementType.Name = "cbxSettlementType";
            cbxSettlementType.Size = new System.Drawing.Size(189, 25);
            cbxSettlementType.TabIndex = 7;
            // 
            // label10
            // 
            label10.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label10.Location = new System.Drawing.Point(536, 8);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(143, 23);
            label10.TabIndex = 6;
            label10.Text = "روش تسویه";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            label12.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label12.Location = new System.Drawing.Point(898, 71);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(116, 23);
            label12.TabIndex = 4;
            label12.Text = "الگوی صورتحساب";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxInvoicePattern
            // 
            cbxInvoicePattern.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cbxInvoicePattern.BackColor = System.Drawing.SystemColors.ControlLight;
            cbxInvoicePattern.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cbxInvoicePattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxInvoicePattern.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxInvoicePattern.Font = new System.Drawing.Font("Tahoma", 9.2F);
            cbxInvoicePattern.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cbxInvoicePattern.FormattingEnabled = true;
            cbxInvoicePattern.IntegralHeight = false;
            cbxInvoicePattern.ItemHeight = 19;
            cbxInvoicePattern.Location = new System.Drawing.Point(687, 39);
            cbxInvoicePattern.MaxDropDownItems = 15;
            cbxInvoicePattern.Name = "cbxInvoicePattern";
            cbxInvoicePattern.Size = new System.Drawing.Size(209, 25);
            cbxInvoicePattern.TabIndex = 3;
            // 
            // label11
            // 
            label11.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label11.Location = new System.Drawing.Point(898, 39);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(116, 23);
            label11.TabIndex = 2;
            label11.Text = "سیستم صدور صورتحساب";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxInvoiceType
            // 
            cbxInvoiceType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cbxInvoiceType.BackColor = System.Drawing.SystemColors.ControlLight;
            cbxInvoiceType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            cbxInvoiceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxInvoiceType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxInvoiceType.Font = new System.Drawing.Font("Tahoma", 9.2F);
            cbxInvoiceType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            cbxInvoiceType.FormattingEnabled = true;
            cbxInvoiceType.IntegralHeight = false;
            cbxInvoiceType.ItemHeight = 19;
            cbxInvoiceType.Location = new System.Drawing.Point(687, 8);
            cbxInvoiceType.MaxDropDownItems = 15;
            cbxInvoiceType.Name = "cbxInvoiceType";
            cbxInvoiceType.Size = new System.Drawing.Size(209, 25);
            cbxInvoiceType.TabIndex = 1;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label1.Location = new System.Drawing.Point(898, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(116, 23);
            label1.TabIndex = 0;
            label1.Text = "نوع الکترونیکی";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabControlTop
            // 
            tabControlTop.Controls.Add(dgvPreparationDetails);
            tabControlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlTop.Location = new System.Drawing.Point(0, 205);
            tabControlTop.Name = "tabControlTop";
            tabControlTop.Padding = new System.Windows.Forms.Padding(10);
            tabControlTop.Size = new System.Drawing.Size(1024, 301);
            tabControlTop.TabIndex = 0;
            // 
            // dgvPreparationDetails
            // 
            dgvPreparationDetails.AllowUserToAddRows = false;
            dgvPreparationDetails.AllowUserToDeleteRows = false;
            dgvPreparationDetails.AllowUserToOrderColumns = true;
            dgvPreparationDetails.BackgroundColor = System.Drawing.SystemColors.Window;
            dgvPreparationDetails.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvPreparationDetails.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvPreparationDetails.ColumnHeadersHeight = 30;
            dgvPreparationDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvPreparationDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvPreparationDetails.EnableHeadersVisualStyles = false;
            dgvPreparationDetails.Font = new System.Drawing.Font("Tahoma", 9.2F);
            dgvPreparationDetails.Location = new System.Drawing.Point(10, 10);
            dgvPreparationDetails.Name = "dgvPreparationDetails";
            dgvPreparationDetails.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 9.2F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(128, 169, 185);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvPreparationDetails.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            dgvPreparationDetails.RowHeadersWidth = 30;
            dgvPreparationDetails.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvPreparationDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgvPreparationDetails.Size = new System.Drawing.Size(1004, 281);
            dgvPreparationDetails.TabIndex = 0;
            dgvPreparationDetails.TotalRowBackColor = System.Drawing.Color.Empty;
            dgvPreparationDetails.TotalRowFont = new System.Drawing.Font("Tahoma", 9.2F);
            dgvPreparationDetails.TotalRowForeColor = System.Drawing.Color.Empty;
            dgvPreparationDetails.TotalRowHeight = 25;
            // 
            // panelFooter
            // 
            panelFooter.Controls.Add(btnCancel);
            panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelFooter.Location = new System.Drawing.Point(0, 511);
            panelFooter.Name = "panelFooter";
            panelFooter.Padding = new System.Windows.Forms.Padding(10);
            panelFooter.Size = new System.Drawing.Size(1024, 50);
            panelFooter.TabIndex = 4;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.LightCoral;
            btnCancel.Font = new System.Drawing.Font("Tahoma", 9.2F, System.Drawing.FontStyle.Bold);
            btnCancel.Location = new System.Drawing.Point(13, 7);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(120, 35);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "انصراف";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += BtnClose_Click;
            // 
            // progressBarTop
            // 
            progressBarTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            progressBarTop.Location = new System.Drawing.Point(0, 506);
            progressBarTop.MarqueeAnimationSpeed = 30;
            progressBarTop.Name = "progressBarTop";
            progressBarTop.Size = new System.Drawing.Size(1024, 5);
            progressBarTop.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBarTop.TabIndex = 3;
            progressBarTop.Visible = false;
            // 
            // FrmTaxInvoiceView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 21F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1024, 561);
            Controls.Add(tabControlTop);
            Controls.Add(panelHeader);
            Controls.Add(panelTop);
            Controls.Add(progressBarTop);
            Controls.Add(panelFooter);
            MinimumFormSize = new System.Drawing.Size(1016, 600);
            MinimumSize = new System.Drawing.Size(1016, 600);
            Name = "FrmTaxInvoiceView";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "مشاهده صورتحساب";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            tabControlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvPreparationDetails).EndInit();
            panelFooter.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Stays null unless something assigns it. Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer? _components = null;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Panel tabControlTop;
        /// <summary>
        /// A grid type that adds a totals row. ConfigureDetailsGrid drives it through ShowTotals
        /// and ColumnsToSum, and the designer sets its total row's look.
        /// </summary>
        private DataGridViewTotals dgvPreparationDetails;
        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar progressBarTop;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxBidName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbxInvoiceNo;
        private System.Windows.Forms.TextBox tbxInvoiceTaxId;
        /// <summary>
        /// Owner-drawn drop-down lists. The three header combos are filled from enum items in
        /// BindHeaderComboBoxes and kept disabled.
        /// </summary>
        private CustomComboBox cbxInvoiceType;
        private System.Windows.Forms.Label label1;
        private CustomComboBox cbxInvoicePattern;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private CustomComboBox cbxSettlementType;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbxProductFromCash;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbxProductFromCredit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbxVatFromCash;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbxTaxId;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// One of the five amount boxes filled through NumberGroupings.SetValue.
        /// ConfigureHeaderControls sets it read-only and disabled.
        /// </summary>
        private System.Windows.Forms.TextBox tbxCashPayment;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbxVatFromCredit;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbxIns;
        private System.Windows.Forms.TextBox tbxInvoiceNote;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbxNti2;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbxNti1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbxIrTaxId;
        private System.Windows.Forms.Label lblTaxId;
    }
}
