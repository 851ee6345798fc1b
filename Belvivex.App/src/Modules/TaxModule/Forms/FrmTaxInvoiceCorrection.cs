/*
 * Shows an issued invoice in a read-only header and copies its detail lines into editable
 * view-model rows. The user can change quantity, unit price, discount, settlement type and
 * settlement amount. Loading runs once from the constructor: it checks permissions, configures the
 * combo and grid, then fills the header, builds the rows and runs a first settlement pass. Each
 * edit to a grid cell, the settlement combo or the amount box leads to RecalculateSafely. That
 * runs SettlementCalculator over the shared _rows list and writes the results into read-only
 * boxes. Saving builds a new header and details from those rows and boxes, stores them through the
 * invoice service, and can then send the stored record through the tax service.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Modules.TaxModule.Utilities;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    /// <summary>
    /// Edits a copy of an issued invoice's lines and settlement, recalculates totals through
    /// SettlementCalculator, and stores the result as a new correction record linked to the
    /// original Id. The original invoice object is only read.
    /// </summary>
    public class FrmTaxInvoiceCorrection : BaseForm
    {
        /// <summary>
        /// Group separators and at most two decimals, e.g. 1234.5 shows as 1,234.5. Used for
        /// quantity and VAT rate.
        /// </summary>
        private const string QuantityFormat = "#,0.##";

        /// <summary>
        /// Used for the buyer name, the detail lines, creating the correction record and reloading
        /// it by its new Id.
        /// </summary>
        private readonly ITaxInvoiceService _taxInvoiceService;
        /// <summary>
        /// Used only to send the saved correction when the user chooses Save and send.
        /// </summary>
        private readonly ITaxService _taxService;
        /// <summary>
        /// The grid's data source. It is pointed at _rows again after loading, because _rows is
        /// replaced by a new list there.
        /// </summary>
        private readonly BindingSource _details = new();
        /// <summary>
        /// Original invoice. It must be set through SetInvoice before loading and is treated as
        /// non-null everywhere after the check in InitializeAsync.
        /// </summary>
        private Core.Data.Models.TaxInvoices? _taxInvoice;
        /// <summary>
        /// Holds the edited detail lines. The grid, SettlementCalculator and BuildInvoiceHeader all
        /// work on these same objects. When the list is replaced, _details.DataSource must be set
        /// to it again, or the grid keeps showing the old list.
        /// </summary>
        private List<CorrectionDetailViewModel> _rows = new();
        /// <summary>
        /// Guards against re-entrant recalculation. While it is true, the settlement type and
        /// amount handlers and RecalculateSafely return at once. Every programmatic write to
        /// txtSettlementAmount or the combo is wrapped in it, and calls made meanwhile are dropped
        /// rather than queued.
        /// </summary>
        private bool _suppress;

        private System.ComponentModel.IContainer? components = null;
        /// <summary>
        /// Designer controls created in InitializeComponent. The numeric settlement boxes are read
        /// and written in code only through NumberGroupings.GetValue and SetValue, not through
        /// Text.
        /// </summary>
        private Panel pnlHeader;
        private Panel pnlSettlement;
        private Panel pnlGrid;
        /// <summary>
        /// Grid type that adds a totals row. ConfigureDetailsGrid turns that row on and chooses
        /// which columns it sums.
        /// </summary>
        private DataGridViewTotals dgvCorrectionDetails;
        private Panel pnlButtons;
        private Button btnSave;
        private Button btnSaveSend;
        private Button btnCancel;
        private ProgressBar progressLoading;
        private Label lblGrandTotal;
        private TextBox txtGrandTotal;
        private Label lblPaymentTotal;
        private TextBox txtPaymentTotal;
        private Label lblBuyerName;
        private TextBox txtBuyerName;
        private Label lblDate;
        private Label lblInvoiceNumber;
        private TextBox txtInvoiceNumber;
        private TextBox txtDate;
        private TextBox txtInvoiceNote;
        private Label lblInvoiceNote;
        private TextBox txtNti2;
        private Label lblNti2;
        private TextBox txtNti1;
        private Label lblNti1;
        private TextBox txtInspayable;
        private Label lblInspayable;
        private TextBox txtCorrectionAmount;
        private Label lblCorrectionAmount;
        private TextBox txtSettlementAmount;
        private Label lblSettlementAmount;
        /// <summary>
        /// Its SelectedValue must be a boxed SettlementType. Every method that reads it uses an "is
        /// TaxEnums.SettlementType" test and does nothing when that test fails.
        /// </summary>
        private CustomComboBox cmbSettlementType;
        private Label lblSettlementType;
        private TextBox txtTaxFileNumber;
        private Label lblTaxFileNumber;
        private TextBox txtInvoicePattern;
        private Label lblInvoiceSubject;
        private Label lblInvoicePattern;
        private Label lblInvoiceType;
        private TextBox txtInvoiceSubject;
        private TextBox txtInvoiceType;
        private TextBox txtDiscountTotal;
        private Label lblDiscountTotal;
        private TextBox txtNetPayable;
        private Label lblNetPayable;

        public FrmTaxInvoiceCorrection(ITaxInvoiceService taxInvoiceService, ITaxService taxService)
        {
            // Controls must exist before the handlers and bindings below refer to them.
            InitializeComponent();
            _taxInvoiceService = taxInvoiceService;
            _taxService = taxService;

            // InitializeAsync reads _taxInvoice, so SetInvoice must have been called by the time it runs;
            // otherwise the form reports an error and closes.
            this.RunWithHiddenLoading(() => InitializeAsync(), "Loading correction invoice...");
        }

        /// <summary>
        /// Stores the invoice only. Reading and filling happen later in InitializeAsync.
        /// </summary>
        public void SetInvoice(Core.Data.Models.TaxInvoices invoice)
        {
            _taxInvoice = invoice;
        }

        /// <summary>
        /// Order matters: the permission check comes first, then the null check, then the combo and
        /// grid setup, which must precede LoadInvoiceAsync because loading sets SelectedValue and
        /// binds rows to configured columns.
        /// </summary>
        private async Task InitializeAsync()
        {
            // When access is denied, nothing below runs; the warning and close come later, from
            // the Shown handler.
            if (!CheckPermissions()) return;

            if (_taxInvoice == null)
            {
                // The error is shown and the form is closed before any control is filled.
                DialogHelper.ShowError("No invoice to correct", "Error");
                this.Close();
                return;
            }

            // ConfigureSettlementCombo also calls ConfigureDetailsGrid, so both the combo and the
            // grid columns are ready before data arrives.
            ConfigureSettlementCombo();
            await LoadInvoiceAsync();
        }

        /// <summary>
        /// Returns true when the user holds AppPermissions.TaxInvoiceCorrect. Otherwise it
        /// registers a one-time warning on Shown and returns false.
        /// </summary>
        private bool CheckPermissions()
        {
            if (!PermissionService.Check(AppPermissions.TaxInvoiceCorrect))
            {
                // The warning and close are deferred to Shown. Returning false stops loading, so
                // the form is never filled.
                Shown += (s, e) =>
                {
                    CustomMessageBox.Show("You do not have access to this section.", "Access denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                };
                return false;
            }
            return true;
        }

        private void ConfigureSettlementCombo()
        {
            // The items expose Name and Value. RecalculateSettlement and BuildInvoiceHeader only
            // work when Value holds the enum itself rather than its number.
            cmbSettlementType.DataSource = AppEnumHelper.GetEnumItems<TaxEnums.SettlementType>();
            cmbSettlementType.DisplayMember = "Name";
            cmbSettlementType.ValueMember = "Value";
            // The handler is attached after DataSource, so the selection made by the initial
            // binding does not recalculate.
            cmbSettlementType.SelectedIndexChanged += OnSettlementTypeChanged;

            // The five boxes set up here are the numeric settlement fields. The code later reads
            // and writes them through NumberGroupings.
            NumberGroupings.Enable(txtSettlementAmount);
            NumberGroupings.Enable(txtDiscountTotal);
            NumberGroupings.Enable(txtCorrectionAmount);
            NumberGroupings.Enable(txtInspayable);
            NumberGroupings.Enable(txtNetPayable);

            // These are computed outputs; only the settlement amount is typed by the user.
            txtDiscountTotal.ReadOnly = true;
            // These three boxes carry the calculator results into BuildInvoiceHeader. Their
            // contents are what gets saved as Cap, Insp and Tvop.
            txtCorrectionAmount.ReadOnly = true;
            txtInspayable.ReadOnly = true;
            txtNetPayable.ReadOnly = true;

            // Any code that sets this box must hold _suppress, or an extra recalculation runs.
            txtSettlementAmount.TextChanged += OnSettlementAmountChanged;
            // The grid is set up here, so it is configured exactly once and before
            // LoadInvoiceAsync binds rows.
            ConfigureDetailsGrid();
        }

        /// <summary>
        /// Applies the enabled state for the current settlement type and, for Cash or Credit,
        /// zeroes the amount. It never recalculates. OnSettlementTypeChanged and LoadInvoiceAsync
        /// call it directly.
        /// </summary>
        private void cmbSettlementType_SelectedIndexChanged()
        {
            TaxEnums.SettlementType? settlementType = cmbSettlementType.SelectedValue is TaxEnums.SettlementType type ? type : null;
            // With no valid selection, the enabled state and the amount are left as they were.
            if (settlementType == null) return;

            // Cash and Credit are the only types treated this way. Every other type keeps the
            // amount and correction boxes enabled.
            var isIgnoredType = settlementType == TaxEnums.SettlementType.Cash
                || settlementType == TaxEnums.SettlementType.Credit;

            // The two result boxes are disabled together with the input, so all three grey out as
            // a group.
            txtSettlementAmount.Enabled = !isIgnoredType;
            txtCorrectionAmount.Enabled = !isIgnoredType;
            txtInspayable.Enabled = !isIgnoredType;

            // Cash and Credit take no settlement amount. The field is zeroed without firing
            // TextChanged, and the caller decides whether to recalculate.
            if (isIgnoredType)
            {
                _suppress = true;
                try
                {
                    NumberGroupings.SetValue(txtSettlementAmount, 0);
                }
                finally
                {
                    // Cleared in finally so a failing SetValue cannot leave recalculation blocked.
                    _suppress = false;
                }
            }
        }

        private void ConfigureDetailsGrid()
        {
            // Only the columns added below appear; Id and UnitName stay off the grid.
            dgvCorrectionDetails.AutoGenerateColumns = false;
            // Clears any designer columns first, so calling this twice would not duplicate
            // columns.
            dgvCorrectionDetails.Columns.Clear();

            // Only Am, Fee and Dis are editable. The other figures come from the calculator, and
            // CellEndEdit clamps only those three columns.
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Sstid), "Service ID", 120);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Sstt), "Description", 180);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Mu), "Unit", 80, alignRight: true);
            // Quantity uses up to two decimals, for example 2.5 shows as 2.5 and 3 shows as 3.
            AddEditableColumn(nameof(CorrectionDetailViewModel.Am), "Quantity", 70, QuantityFormat, alignRight: true);
            AddEditableColumn(nameof(CorrectionDetailViewModel.Fee), "Unit price", 100, TaxFormat.Number);
            AddEditableColumn(nameof(CorrectionDetailViewModel.Dis), "Discount", 90, TaxFormat.Number);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Prdis), "Amount before discount", 110, format: TaxFormat.Number);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Adis), "Amount after discount", 110, format: TaxFormat.Number);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Vra), "VAT rate", 80, format: QuantityFormat, alignRight: true);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Vam), "VAT amount", 100, format: TaxFormat.Number);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Tsstam), "Total", 120, format: TaxFormat.Number, bold: true);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Vop), "VAT share of payment", 110, format: TaxFormat.Number);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.Cop), "Cash share of payment", 110, format: TaxFormat.Number);
            AddReadOnlyColumn(nameof(CorrectionDetailViewModel.InvoiceDetailNote), "Note", 170);

            // The totals row sums the columns listed next, for example Tsstam across all rows.
            dgvCorrectionDetails.ShowTotals = true;
            // Fee and Vra are left out because unit prices and rates give no meaningful sum.
            dgvCorrectionDetails.ColumnsToSum.Clear();
            dgvCorrectionDetails.ColumnsToSum.AddRange(new[]
            {
                nameof(CorrectionDetailViewModel.Am), nameof(CorrectionDetailViewModel.Prdis), nameof(CorrectionDetailViewModel.Dis),
                nameof(CorrectionDetailViewModel.Adis), nameof(CorrectionDetailViewModel.Vam), nameof(CorrectionDetailViewModel.Tsstam),
                nameof(CorrectionDetailViewModel.Vop), nameof(CorrectionDetailViewModel.Cop)
            });

            // Bound with the (still empty) list in the source, not its type: Mono's grid leaves the columns blank otherwise.
            _details.DataSource = _rows;
            // Binds through the BindingSource, so LoadInvoiceAsync and RecalculateSettlement can
            // refresh the grid with _details.ResetBindings.
            dgvCorrectionDetails.DataSource = _details;

            // The only grid event handled. Values are checked and totals recalculated once editing
            // of a cell finishes, not on every keystroke.
            dgvCorrectionDetails.CellEndEdit += dgvCorrectionDetails_CellEndEdit;
        }

        /// <summary>
        /// Name and DataPropertyName are both the property name. This is what lets CellEndEdit find
        /// the edited field by comparing the column Name with nameof.
        /// </summary>
        private void AddReadOnlyColumn(string name, string header, int width,
            string? format = null, bool alignRight = false, bool bold = false)
        {
            var style = new DataGridViewCellStyle
            {
                BackColor = Color.FromArgb(240, 240, 240),
                Alignment = alignRight ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft
            };
            // With no format, values show as plain text, as for the service ID and the note.
            if (format != null) style.Format = format;
            // Only the Total column passes bold.
            if (bold) style.Font = new Font(TaxFontHelper.AppFont, 8.25f, FontStyle.Bold);

            dgvCorrectionDetails.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                DataPropertyName = name,
                Width = width,
                ReadOnly = true,
                DefaultCellStyle = style
            });
        }

        /// <summary>
        /// Same as AddReadOnlyColumn, but the cells can be edited and get a light yellow background
        /// instead of grey.
        /// </summary>
        private void AddEditableColumn(string name, string header, int width,
            string? format = null, bool alignRight = false)
        {
            var style = new DataGridViewCellStyle
            {
                BackColor = Color.LightYellow,
                Alignment = alignRight ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft
            };
            if (format != null) style.Format = format;

            dgvCorrectionDetails.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                DataPropertyName = name,
                Width = width,
                ReadOnly = false,
                DefaultCellStyle = style
            });
        }

        // ===================================================================
        // DATA LOADING
        // ===================================================================

        private async Task LoadInvoiceAsync()
        {
            try
            {
                // Disables the grid and buttons until the finally block below runs, even if
                // loading throws.
                ShowLoading(true);

                // Invoice header fields
                txtInvoiceNumber.Text = _taxInvoice!.InvoiceNumber.ToString();
                // The stored date text is shown as is, without parsing.
                txtDate.Text = _taxInvoice.InvoiceFdate;
                // A missing tax ID shows the fallback text.
                txtTaxFileNumber.Text = _taxInvoice.Taxid ?? AppConstantTexts.FallbackText;

                // Stored numbers are cast to enums for display. A null Inty or Inp leaves its box
                // empty, while a null Ins shows the fallback text.
                if (_taxInvoice.Inty != null)
                {
                    var inty = (TaxEnums.InvoiceElectronicType)_taxInvoice.Inty;
                    txtInvoiceType.Text = AppEnumHelper.GetName(inty);
                }

                if (_taxInvoice.Inp != null)
                {
                    var inp = (TaxEnums.InvoicePattern)_taxInvoice.Inp;
                    txtInvoicePattern.Text = AppEnumHelper.GetName(inp);
                }

                if (_taxInvoice.Ins != null)
                {
                    var ins = (TaxEnums.InvoiceSubject)_taxInvoice.Ins;
                    txtInvoiceSubject.Text = AppEnumHelper.GetName(ins);
                }
                else
                {
                    txtInvoiceSubject.Text = AppConstantTexts.FallbackText;
                }

                // The buyer name is fetched by the original Id; the invoice object is not used for
                // it.
                var buyerName = await _taxInvoiceService.GetBuyerNameAsync(_taxInvoice.Id);
                // Either part may be missing. Trimming spaces and dashes drops the separator, e.g.
                // a Bid of "12" with no buyer name shows "12".
                string bid = _taxInvoice.Bid ?? string.Empty;
                string bbid = buyerName ?? string.Empty;
                txtBuyerName.Text = (string.IsNullOrWhiteSpace(bid) && string.IsNullOrWhiteSpace(bbid))
                    ? AppConstantTexts.FallbackText
                    : $"{bid}-{bbid}".Trim([' ', '-']);
                // These two boxes show the original invoice's totals and are never recalculated,
                // so they stay as a reference while rows change.
                txtPaymentTotal.Text = _taxInvoice.Tbill.ToString(TaxFormat.Number);
                txtGrandTotal.Text = _taxInvoice.Tvam.ToString(TaxFormat.Number);
                // Nti1, Nti2 and the note are editable. Their current text is copied into the
                // correction on save.
                txtNti1.Text = _taxInvoice.Nti1 ?? string.Empty;
                txtNti2.Text = _taxInvoice.Nti2 ?? string.Empty;
                txtInvoiceNote.Text = _taxInvoice.InvoiceNote ?? string.Empty;

                // Selecting the saved type must not recalculate yet, because _rows is still empty
                // at this point. A missing Setm falls back to Cash.
                _suppress = true;
                try
                {
                    // The stored number is cast straight to SettlementType, so the selected item
                    // matches it by enum value.
                    if (_taxInvoice.Setm != null)
                        cmbSettlementType.SelectedValue = (TaxEnums.SettlementType)_taxInvoice.Setm;
                    else
                        cmbSettlementType.SelectedValue = TaxEnums.SettlementType.Cash;
                }
                finally
                {
                    // Clears the flag even if setting SelectedValue throws.
                    if (_suppress == true) _suppress = false;
                }

                // Applies the enabled state by hand because the suppressed handler skipped it.
                cmbSettlementType_SelectedIndexChanged();

                // Load invoice details
                var details = await _taxInvoiceService.GetInvoiceDetailsAsync(_taxInvoice.Id);
                // Each stored detail becomes a new row object with its Id kept for matching at
                // save time. Null numeric fields become 0, for example a missing Dis starts as 0.
                _rows = details.Select(d =>
                {
                    var row = new CorrectionDetailViewModel
                    {
                        Id = d.Id,
                        Sstid = d.Sstid,
                        Sstt = d.Sstt,
                        Mu = d.Mu,
                        UnitName = d.UnitName,
                        InvoiceDetailNote = d.InvoiceDetailNote
                    };
                    // The ten stored amounts are handed over as they are. The first recalculation
                    // below then works from these values.
                    row.InitializeFromExisting(
                        d.Am ?? 0,
                        d.Fee ?? 0,
                        d.Dis ?? 0,
                        d.Prdis ?? 0,
                        d.Adis ?? 0,
                        d.Vra ?? 0,
                        d.Vam ?? 0,
                        d.Tsstam ?? 0,
                        d.Vop ?? 0,
                        d.Cop ?? 0
                    );
                    return row;
                }).ToList();

                // The grid binds to the same row objects held in _rows, so cell edits change the
                // rows that RecalculateSettlement and BuildInvoiceHeader read.
                _details.DataSource = _rows;

                // Initialize settlement amount from original invoice values
                _suppress = true;
                try
                {
                    // The settlement amount starts at the original Cap plus Tvop, e.g. 800,000 +
                    // 200,000 = 1,000,000, and is recalculated once with the handlers held off.
                    NumberGroupings.SetValue(txtSettlementAmount, _taxInvoice.Cap + _taxInvoice.Tvop);
                    // Calls RecalculateSettlement directly rather than RecalculateSafely. With
                    // _suppress already true, RecalculateSafely would return without calculating.
                    RecalculateSettlement();
                }
                finally
                {
                    _suppress = false;
                }

                // Applied again after the amount was written, so for Cash and Credit the amount
                // field ends disabled and zero. This second zeroing does not recalculate.
                cmbSettlementType_SelectedIndexChanged();
                // Redraws the grid with the values the recalculation left in the rows.
                _details.ResetBindings(false);
            }
            catch (Exception ex)
            {
                // A load error is logged and shown, but the form stays open with whatever fields
                // were already filled.
                AppLogger.LogError(ex);
                // The exception message is appended to the text shown to the user.
                DialogHelper.ShowError(string.Concat("Error loading invoice: ", ex.Message), "Error");
            }
            finally
            {
                // Runs on success and on failure, so the grid and buttons are always enabled
                // again.
                ShowLoading(false);
            }
        }

        // ===================================================================
        // EVENTS & CALCULATION
        // ===================================================================

        private void OnSettlementTypeChanged(object? sender, EventArgs e)
        {
            // Drops selection changes made by code that holds the flag, such as restoring the
            // saved type in LoadInvoiceAsync.
            if (_suppress) return;
            // The enabled state is applied first, so for Cash or Credit the recalculation already
            // sees a zero amount.
            cmbSettlementType_SelectedIndexChanged();
            // The enabled state is already applied, so Cash or Credit are calculated with a zero
            // amount.
            RecalculateSafely();
        }

        private void OnSettlementAmountChanged(object? sender, EventArgs e)
        {
            if (_suppress) return;
            // Each text change, including one keystroke, starts a full recalculation.
            RecalculateSafely();
        }

        private void RecalculateSafely()
        {
            // A call made while another pass, or a code-driven write, holds the flag is dropped
            // rather than queued.
            if (_suppress) return;

            // Holding the flag for the whole pass makes any handler fired by writes inside
            // RecalculateSettlement return at once.
            _suppress = true;
            try
            {
                RecalculateSettlement();
            }
            finally
            {
                // Cleared in finally so an exception from the calculator does not block later
                // recalculations.
                _suppress = false;
            }
        }

        /// <summary>
        /// Not guarded. Callers must already hold _suppress, as LoadInvoiceAsync and
        /// RecalculateSafely do.
        /// </summary>
        private void RecalculateSettlement()
        {
            TaxEnums.SettlementType? settlementType = cmbSettlementType.SelectedValue is TaxEnums.SettlementType type
                ? type
                : null;
            // With no valid settlement type, nothing is calculated and the result boxes keep their
            // old values.
            if (settlementType == null) return;

            // Null when the box is empty; passed to the calculator as is.
            double? settlementAmount = NumberGroupings.GetValue(txtSettlementAmount);

            // The calculator works on the live row objects in _rows, the same ones the grid shows
            // and BuildInvoiceHeader sums.
            var result = SettlementCalculator.CalculateAndAssign(
                setm: (TaxEnums.SettlementType)settlementType,
                lines: _rows,
                capInput: settlementAmount,
                preferCap: true
            );

            // The mapping is Cap to txtDiscountTotal, Tvop to txtInspayable and Insp to
            // txtCorrectionAmount. BuildInvoiceHeader reads them back with the same pairing.
            NumberGroupings.SetValue(txtDiscountTotal, result.Cap);
            NumberGroupings.SetValue(txtInspayable, result.Tvop);
            NumberGroupings.SetValue(txtCorrectionAmount, result.Insp);

            // Amount left after the VAT share, e.g. Tvam 150,000 and Tvop 100,000 give 50,000. It
            // is always 0 for Cash and Credit.
            double returnAmount = result.Tvam - result.Tvop;
            if (settlementType == TaxEnums.SettlementType.Credit ||
                settlementType == TaxEnums.SettlementType.Cash)
            {
                returnAmount = 0;
            }

            // Net payable is shown only and is not saved by BuildInvoiceHeader.
            NumberGroupings.SetValue(txtNetPayable, returnAmount);
            // Refreshes the grid so row values changed during this pass are redrawn.
            _details.ResetBindings(false);
        }

        /// <summary>
        /// Clamps the edited value and the settlement amount, then runs a single recalculation.
        /// </summary>
        private void dgvCorrectionDetails_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
        {
            // Edits on the header row report an index of -1.
            if (e.RowIndex < 0) return;

            // Rows not bound to a view model are ignored.
            if (dgvCorrectionDetails.Rows[e.RowIndex].DataBoundItem is not CorrectionDetailViewModel row)
                return;

            // Clamp values
            string colName = dgvCorrectionDetails.Columns[e.ColumnIndex].Name;
            if (colName == nameof(CorrectionDetailViewModel.Am))
            {
                // A negative quantity is reset to zero. For example, -3 becomes 0.
                if (row.Am < 0)
                    row.Am = 0;
            }
            else if (colName == nameof(CorrectionDetailViewModel.Fee))
            {
                // A negative unit price is reset to zero in the same way.
                if (row.Fee < 0)
                    row.Fee = 0;
            }
            else if (colName == nameof(CorrectionDetailViewModel.Dis))
            {
                // A discount may not go below zero or above Prdis, which still holds the value
                // from the last recalculation. For example, Prdis 500,000 with 600,000 entered
                // becomes 500,000.
                if (row.Dis < 0)
                    row.Dis = 0;
                else if (row.Dis > row.Prdis)
                    row.Dis = row.Prdis;
            }

            // Upper limit for the settlement amount is the row totals minus their VAT, using row
            // values from before the recalculation below. For example, totals of 1,090,000 with
            // VAT of 90,000 give 1,000,000, so an entered 1,200,000 is lowered to 1,000,000. An
            // empty amount compares as false and is left unchanged.
            double maxSettlement = _rows.Sum(d => d.Tsstam) - _rows.Sum(d => d.Vam);
            // Compares the amount as currently typed. An amount at or below the limit is kept as
            // entered.
            if (NumberGroupings.GetValue(txtSettlementAmount) > maxSettlement)
            {
                // Written under _suppress so TextChanged does not recalculate here; the single
                // recalculation follows at the end.
                _suppress = true;
                try
                {
                    NumberGroupings.SetValue(txtSettlementAmount, maxSettlement);
                }
                finally
                {
                    // Cleared in finally, so the closing RecalculateSafely can run.
                    _suppress = false;
                }
            }

            // Runs for every finished cell edit, even when nothing was clamped.
            RecalculateSafely();
        }

        // ===================================================================
        // SAVE & SEND
        // ===================================================================

        private void btnSave_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => SaveAsync(false), "Saving correction invoice");

        /// <summary>
        /// Closes with Cancel without saving. Any edits to the rows are discarded with the form.
        /// </summary>
        private void btnCancel_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Same path as Save, but SaveAsync is told to offer sending after storing.
        /// </summary>
        private void btnSave_Send_Click(object? sender, EventArgs e)
            => EventHandlerExtensions.RunSafe(() => SaveAsync(true), "Saving correction invoice");

        /// <summary>
        /// Builds the correction, stores it against the original Id, and optionally sends it. OK
        /// closes the form only after a stored record exists.
        /// </summary>
        private async Task SaveAsync(bool sendInvoice)
        {
            try
            {
                // Disables the buttons for the whole save, so Save cannot start again before this
                // call finishes.
                ShowLoading(true);

                // Reads the current rows and the result boxes. Their values depend on the last
                // recalculation, not on a fresh one.
                var correctionInvoice = BuildInvoiceHeader();
                // The correction is stored before the send question. A declined send, or a reload
                // that returns null, still leaves the saved record and closes the form with OK and
                // no message.
                var newId = await _taxInvoiceService.CreateCorrectionRecordAsync(_taxInvoice!.Id, correctionInvoice);

                // Null means nothing was stored; the form stays open so the user can try again.
                if (newId == null)
                {
                    // Shown as a warning with no exception, and the form stays open.
                    DialogHelper.ShowWarning("Failed to save the correction invoice", "Error");
                    return;
                }

                // Save passes false and Save and send passes true.
                if (sendInvoice)
                {
                    // Declining skips sending, but the form still closes with OK below.
                    if (DialogHelper.ShowQuestion("Are you sure you want to send this invoice now?", "Confirm Operation"))
                    {
                        // Reloads by the new Id so that the object sent is the stored record, not
                        // the header built in memory.
                        var savedInvoice = await _taxInvoiceService.GetInvoiceByIdAsync(newId.Value);
                        if (savedInvoice != null)
                        {
                            // The result's Success and Message decide which of the two messages
                            // below appears.
                            var result = await _taxService.SendInvoiceAsync(savedInvoice);
                            if (result.Success)
                            {
                                DialogHelper.ShowSuccess("The due correction invoice has been saved and sent successfully", "Operation Successful");
                            }
                            else
                            {
                                // A failed send still ends with OK, since the record already
                                // exists.
                                DialogHelper.ShowWarning(string.Concat("The corrective invoice has been saved, but sending was unsuccessful: ", result.Message, ". You can try resending it later."), "Warning");
                            }
                        }
                    }
                }
                else
                {
                    // Shown only for plain Save. The send path has its own messages.
                    DialogHelper.ShowSuccess("The corrective invoice has been saved successfully as a draft. You can send it later from the invoice management screen.", "Operation Successful");
                }

                // Reached after every successful store, whether or not sending happened or
                // succeeded.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception from building, storing, reloading or sending ends up here. The
                // form stays open.
                AppLogger.LogError(ex);
                DialogHelper.ShowError(string.Concat("Error saving correction invoice: ", ex.Message), "Error");
            }
            finally
            {
                // Enables the grid and buttons again on every path, including the early return for
                // a null Id.
                ShowLoading(false);
            }
        }

        // ===================================================================
        // BUILD CORRECTION OBJECTS
        // ===================================================================

        private Core.Data.Models.TaxInvoices BuildInvoiceHeader()
        {
            // A missing selection is saved as a null Setm.
            TaxEnums.SettlementType? setm = cmbSettlementType.SelectedValue is TaxEnums.SettlementType type ? type : null;

            // Totals are summed from the edited rows, while Cap, Insp and Tvop come from the
            // read-only boxes filled by the last recalculation. Buyer and other header fields are
            // copied from the original, and Uid and ReferenceNumber start empty.
            var correctionInvoice = new Core.Data.Models.TaxInvoices
            {
                Inty = _taxInvoice!.Inty,
                Inp = _taxInvoice.Inp,
                Ins = 2,
                Setm = setm == null ? null : (int)setm,
                Cap = NumberGroupings.GetValue(txtDiscountTotal),
                Insp = NumberGroupings.GetValue(txtCorrectionAmount),
                Tvop = NumberGroupings.GetValue(txtInspayable),
                Tprdis = _rows.Sum(d => d.Prdis),
                Tdis = _rows.Sum(d => d.Dis),
                Tadis = _rows.Sum(d => d.Adis),
                Tvam = _rows.Sum(d => d.Vam),
                Tbill = _rows.Sum(d => d.Tsstam),
                Todam = _taxInvoice.Todam,
                Tonw = _taxInvoice.Tonw,
                Torv = _taxInvoice.Torv,
                Tocv = _taxInvoice.Tocv,
                Tax17 = _taxInvoice.Tax17,
                Nti1 = txtNti1.Text,
                Nti2 = txtNti2.Text,
                InvoiceNote = txtInvoiceNote.Text,
                Tob = _taxInvoice.Tob,
                Bid = _taxInvoice.Bid,
                Tinb = _taxInvoice.Tinb,
                Bpc = _taxInvoice.Bpc,
                Bbc = _taxInvoice.Bbc,
                Bpn = _taxInvoice.Bpn,
                Tins = _taxInvoice.Tins,
                Uid = string.Empty,
                ReferenceNumber = string.Empty,
                TaxInvoiceDetails = _rows.Select(MapToDetail).ToList()
            };

            // The returned header is new and unsaved. Storing it is done by
            // CreateCorrectionRecordAsync in SaveAsync.
            return correctionInvoice;
        }

        /// <summary>
        /// Builds one new detail from a row's edited values. Further fields are copied from the
        /// matching original detail when one is found.
        /// </summary>
        private Core.Data.Models.TaxInvoiceDetails MapToDetail(CorrectionDetailViewModel row)
        {
            // Rows are matched back to the original details by Id; with no match, only the fields
            // listed below are set. The new detail is given no Id here.
            var existing = _taxInvoice!.TaxInvoiceDetails.FirstOrDefault(e => e.Id == row.Id);
            // Amounts come from the row as last recalculated, so Prdis, Adis, Vam, Tsstam, Vop and
            // Cop match what the grid shows.
            var detail = new Core.Data.Models.TaxInvoiceDetails
            {
                Sstid = row.Sstid,
                Sstt = row.Sstt,
                Am = row.Am,
                Mu = row.Mu,
                Fee = row.Fee,
                Prdis = row.Prdis,
                Dis = row.Dis,
                Adis = row.Adis,
                Vra = row.Vra,
                Vam = row.Vam,
                Tsstam = row.Tsstam,
                Cop = row.Cop,
                Vop = row.Vop,
                InvoiceDetailNote = row.InvoiceDetailNote
            };

            // The match is looked up in _taxInvoice.TaxInvoiceDetails, not in the list that
            // GetInvoiceDetailsAsync returned. Copying only happens when the original invoice
            // object carries a detail with the same Id.
            if (existing != null)
                detail.CopyAdditionalFieldsFrom(existing);

            return detail;
        }

        /// <summary>
        /// Called with true at the start and false in finally by both LoadInvoiceAsync and
        /// SaveAsync.
        /// </summary>
        private void ShowLoading(bool loading)
        {
            // Shows the marquee bar docked above the buttons.
            progressLoading.Visible = loading;
            // The grid and buttons stay disabled while loading or saving, so a second save cannot
            // start during the first.
            dgvCorrectionDetails.Enabled = !loading;
            pnlButtons.Enabled = !loading;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container when there is one, then lets the base form dispose
            // the controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form: header and settlement panels docked at the top, the grid filling the
        /// middle, and the progress bar and buttons at the bottom. The grid panel is added to
        /// Controls first, so it fills whatever space the docked panels leave. Columns, bindings
        /// and most event handlers are set up later, in ConfigureSettlementCombo and
        /// ConfigureDetailsGrid. Only the three button clicks are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            var columnHeadersStyle = new DataGridViewCellStyle();
            var rowHeadersStyle = new DataGridViewCellStyle();
            pnlHeader = new Panel();
            txtTaxFileNumber = new TextBox();
            lblTaxFileNumber = new Label();
            lblGrandTotal = new Label();
            txtGrandTotal = new TextBox();
            lblPaymentTotal = new Label();
            txtPaymentTotal = new TextBox();
            lblBuyerName = new Label();
            txtBuyerName = new TextBox();
            lblDate = new Label();
            lblInvoiceNumber = new Label();
            txtInvoiceNumber = new TextBox();
            txtDate = new TextBox();
            pnlSettlement = new Panel();
            txtNetPayable = new TextBox();
            lblNetPayable = new Label();
            txtDiscountTotal = new TextBox();
            lblDiscountTotal = new Label();
            txtInvoiceSubject = new TextBox();
            txtInvoiceType = new TextBox();
            txtInvoicePattern = new TextBox();
            lblInvoiceSubject = new Label();
            lblInvoicePattern = new Label();
            lblInvoiceType = new Label();
            txtInvoiceNote = new TextBox();
            lblInvoiceNote = new Label();
            txtNti2 = new TextBox();
            lblNti2 = new Label();
            txtNti1 = new TextBox();
            lblNti1 = new Label();
            txtInspayable = new TextBox();
            lblInspayable = new Label();
            txtCorrectionAmount = new TextBox();
            lblCorrectionAmount = new Label();
            txtSettlementAmount = new TextBox();
            lblSettlementAmount = new Label();
            cmbSettlementType = new CustomComboBox();
            lblSettlementType = new Label();
            pnlGrid = new Panel();
            dgvCorrectionDetails = new DataGridViewTotals();
            pnlButtons = new Panel();
            btnCancel = new Button();
            btnSaveSend = new Button();
            btnSave = new Button();
            progressLoading = new ProgressBar();
            pnlHeader.SuspendLayout();
            pnlSettlement.SuspendLayout();
            pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvCorrectionDetails).BeginInit();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            //
            // pnlHeader
            //
            pnlHeader.Controls.Add(txtTaxFileNumber);
            pnlHeader.Controls.Add(lblTaxFileNumber);
            pnlHeader.Controls.Add(lblGrandTotal);
            pnlHeader.Controls.Add(txtGrandTotal);
            pnlHeader.Controls.Add(lblPaymentTotal);
            pnlHeader.Controls.Add(txtPaymentTotal);
            pnlHeader.Controls.Add(lblBuyerName);
            pnlHeader.Controls.Add(txtBuyerName);
            pnlHeader.Controls.Add(lblDate);
            pnlHeader.Controls.Add(lblInvoiceNumber);
            pnlHeader.Controls.Add(txtInvoiceNumber);
            pnlHeader.Controls.Add(txtDate);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Padding = new Padding(10);
            pnlHeader.Size = new Size(1024, 70);
            pnlHeader.TabIndex = 2;
            //
            // txtTaxFileNumber
            //
            txtTaxFileNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtTaxFileNumber.BackColor = SystemColors.Control;
            txtTaxFileNumber.Font = new Font("Tahoma", 9.2f);
            txtTaxFileNumber.Location = new Point(352, 39);
            txtTaxFileNumber.Name = "txtTaxFileNumber";
            txtTaxFileNumber.ReadOnly = true;
            txtTaxFileNumber.Size = new Size(236, 22);
            txtTaxFileNumber.TabIndex = 33;
            //
            // lblTaxFileNumber
            //
            lblTaxFileNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTaxFileNumber.Location = new Point(592, 39);
            lblTaxFileNumber.Name = "lblTaxFileNumber";
            lblTaxFileNumber.Size = new Size(111, 23);
            lblTaxFileNumber.TabIndex = 32;
            lblTaxFileNumber.Text = "Tax ID";
            lblTaxFileNumber.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblGrandTotal
            //
            lblGrandTotal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblGrandTotal.Location = new Point(196, 37);
            lblGrandTotal.Name = "lblGrandTotal";
            lblGrandTotal.Size = new Size(50, 23);
            lblGrandTotal.TabIndex = 12;
            lblGrandTotal.Text = "Total VAT";
            lblGrandTotal.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtGrandTotal
            //
            txtGrandTotal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtGrandTotal.BackColor = SystemColors.Control;
            txtGrandTotal.Font = new Font("Tahoma", 9.2f);
            txtGrandTotal.Location = new Point(10, 39);
            txtGrandTotal.Name = "txtGrandTotal";
            txtGrandTotal.ReadOnly = true;
            txtGrandTotal.Size = new Size(185, 22);
            txtGrandTotal.TabIndex = 13;
            //
            // lblPaymentTotal
            //
            lblPaymentTotal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblPaymentTotal.Location = new Point(196, 7);
            lblPaymentTotal.Name = "lblPaymentTotal";
            lblPaymentTotal.Size = new Size(75, 23);
            lblPaymentTotal.TabIndex = 14;
            lblPaymentTotal.Text = "Total bill";
            lblPaymentTotal.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtPaymentTotal
            //
            txtPaymentTotal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtPaymentTotal.BackColor = SystemColors.Control;
            txtPaymentTotal.Font = new Font("Tahoma", 9.2f);
            txtPaymentTotal.Location = new Point(10, 9);
            txtPaymentTotal.Name = "txtPaymentTotal";
            txtPaymentTotal.ReadOnly = true;
            txtPaymentTotal.Size = new Size(185, 22);
            txtPaymentTotal.TabIndex = 15;
            //
            // lblBuyerName
            //
            lblBuyerName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblBuyerName.Location = new Point(651, 7);
            lblBuyerName.Name = "lblBuyerName";
            lblBuyerName.Size = new Size(75, 23);
            lblBuyerName.TabIndex = 16;
            lblBuyerName.Text = "Buyer";
            lblBuyerName.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtBuyerName
            //
            txtBuyerName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtBuyerName.BackColor = SystemColors.Control;
            txtBuyerName.Font = new Font("Tahoma", 9.2f);
            txtBuyerName.Location = new Point(352, 8);
            txtBuyerName.Name = "txtBuyerName";
            txtBuyerName.ReadOnly = true;
            txtBuyerName.Size = new Size(293, 22);
            txtBuyerName.TabIndex = 17;
            //
            // lblDate
            //
            lblDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDate.Location = new Point(941, 38);
            lblDate.Name = "lblDate";
            lblDate.Size = new Size(40, 23);
            lblDate.TabIndex = 20;
            lblDate.Text = "Date";
            lblDate.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblInvoiceNumber
            //
            lblInvoiceNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInvoiceNumber.Location = new Point(941, 8);
            lblInvoiceNumber.Name = "lblInvoiceNumber";
            lblInvoiceNumber.Size = new Size(75, 23);
            lblInvoiceNumber.TabIndex = 22;
            lblInvoiceNumber.Text = "Invoice no.";
            lblInvoiceNumber.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtInvoiceNumber
            //
            txtInvoiceNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInvoiceNumber.BackColor = SystemColors.Control;
            txtInvoiceNumber.Font = new Font("Tahoma", 9.2f);
            txtInvoiceNumber.Location = new Point(837, 8);
            txtInvoiceNumber.Name = "txtInvoiceNumber";
            txtInvoiceNumber.ReadOnly = true;
            txtInvoiceNumber.Size = new Size(100, 22);
            txtInvoiceNumber.TabIndex = 23;
            //
            // txtDate
            //
            txtDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDate.BackColor = SystemColors.Control;
            txtDate.Font = new Font("Tahoma", 9.2f);
            txtDate.Location = new Point(837, 39);
            txtDate.Name = "txtDate";
            txtDate.ReadOnly = true;
            txtDate.Size = new Size(100, 22);
            txtDate.TabIndex = 21;
            //
            // pnlSettlement
            //
            pnlSettlement.Controls.Add(txtNetPayable);
            pnlSettlement.Controls.Add(lblNetPayable);
            pnlSettlement.Controls.Add(txtDiscountTotal);
            pnlSettlement.Controls.Add(lblDiscountTotal);
            pnlSettlement.Controls.Add(txtInvoiceSubject);
            pnlSettlement.Controls.Add(txtInvoiceType);
            pnlSettlement.Controls.Add(txtInvoicePattern);
            pnlSettlement.Controls.Add(lblInvoiceSubject);
            pnlSettlement.Controls.Add(lblInvoicePattern);
            pnlSettlement.Controls.Add(lblInvoiceType);
            pnlSettlement.Controls.Add(txtInvoiceNote);
            pnlSettlement.Controls.Add(lblInvoiceNote);
            pnlSettlement.Controls.Add(txtNti2);
            pnlSettlement.Controls.Add(lblNti2);
            pnlSettlement.Controls.Add(txtNti1);
            pnlSettlement.Controls.Add(lblNti1);
            pnlSettlement.Controls.Add(txtInspayable);
            pnlSettlement.Controls.Add(lblInspayable);
            pnlSettlement.Controls.Add(txtCorrectionAmount);
            pnlSettlement.Controls.Add(lblCorrectionAmount);
            pnlSettlement.Controls.Add(txtSettlementAmount);
            pnlSettlement.Controls.Add(lblSettlementAmount);
            pnlSettlement.Controls.Add(cmbSettlementType);
            pnlSettlement.Controls.Add(lblSettlementType);
            pnlSettlement.Dock = DockStyle.Top;
            pnlSettlement.Location = new Point(0, 70);
            pnlSettlement.Name = "pnlSettlement";
            pnlSettlement.Padding = new Padding(10);
            pnlSettlement.Size = new Size(1024, 135);
            pnlSettlement.TabIndex = 1;
            //
            // txtNetPayable
            //
            txtNetPayable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtNetPayable.Font = new Font("Tahoma", 9.2f);
            txtNetPayable.Location = new Point(10, 73);
            txtNetPayable.Name = "txtNetPayable";
            txtNetPayable.ReadOnly = true;
            txtNetPayable.Size = new Size(185, 22);
            txtNetPayable.TabIndex = 40;
            //
            // lblNetPayable
            //
            lblNetPayable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblNetPayable.Location = new Point(196, 73);
            lblNetPayable.Name = "lblNetPayable";
            lblNetPayable.Size = new Size(90, 23);
            lblNetPayable.TabIndex = 41;
            lblNetPayable.Text = "Net payable";
            lblNetPayable.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtDiscountTotal
            //
            txtDiscountTotal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDiscountTotal.Font = new Font("Tahoma", 9.2f);
            txtDiscountTotal.Location = new Point(351, 41);
            txtDiscountTotal.MaxLength = 30;
            txtDiscountTotal.Name = "txtDiscountTotal";
            txtDiscountTotal.ReadOnly = true;
            txtDiscountTotal.Size = new Size(185, 22);
            txtDiscountTotal.TabIndex = 39;
            //
            // lblDiscountTotal
            //
            lblDiscountTotal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDiscountTotal.Location = new Point(538, 41);
            lblDiscountTotal.Name = "lblDiscountTotal";
            lblDiscountTotal.Size = new Size(149, 23);
            lblDiscountTotal.TabIndex = 38;
            lblDiscountTotal.Text = "Cash payment";
            lblDiscountTotal.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtInvoiceSubject
            //
            txtInvoiceSubject.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInvoiceSubject.Font = new Font("Tahoma", 9.2f);
            txtInvoiceSubject.Location = new Point(723, 73);
            txtInvoiceSubject.MaxLength = 30;
            txtInvoiceSubject.Name = "txtInvoiceSubject";
            txtInvoiceSubject.ReadOnly = true;
            txtInvoiceSubject.Size = new Size(185, 22);
            txtInvoiceSubject.TabIndex = 37;
            //
            // txtInvoiceType
            //
            txtInvoiceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInvoiceType.Font = new Font("Tahoma", 9.2f);
            txtInvoiceType.Location = new Point(723, 10);
            txtInvoiceType.MaxLength = 30;
            txtInvoiceType.Name = "txtInvoiceType";
            txtInvoiceType.ReadOnly = true;
            txtInvoiceType.Size = new Size(185, 22);
            txtInvoiceType.TabIndex = 36;
            //
            // txtInvoicePattern
            //
            txtInvoicePattern.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInvoicePattern.Font = new Font("Tahoma", 9.2f);
            txtInvoicePattern.Location = new Point(723, 41);
            txtInvoicePattern.MaxLength = 30;
            txtInvoicePattern.Name = "txtInvoicePattern";
            txtInvoicePattern.ReadOnly = true;
            txtInvoicePattern.Size = new Size(185, 22);
            txtInvoicePattern.TabIndex = 35;
            //
            // lblInvoiceSubject
            //
            lblInvoiceSubject.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInvoiceSubject.Location = new Point(912, 73);
            lblInvoiceSubject.Name = "lblInvoiceSubject";
            lblInvoiceSubject.Size = new Size(107, 23);
            lblInvoiceSubject.TabIndex = 34;
            lblInvoiceSubject.Text = "Invoice subject";
            lblInvoiceSubject.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblInvoicePattern
            //
            lblInvoicePattern.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInvoicePattern.Location = new Point(912, 41);
            lblInvoicePattern.Name = "lblInvoicePattern";
            lblInvoicePattern.Size = new Size(107, 23);
            lblInvoicePattern.TabIndex = 33;
            lblInvoicePattern.Text = "Invoice pattern";
            lblInvoicePattern.TextAlign = ContentAlignment.MiddleRight;
            //
            // lblInvoiceType
            //
            lblInvoiceType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInvoiceType.Location = new Point(912, 10);
            lblInvoiceType.Name = "lblInvoiceType";
            lblInvoiceType.Size = new Size(107, 23);
            lblInvoiceType.TabIndex = 32;
            lblInvoiceType.Text = "Invoice type";
            lblInvoiceType.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtInvoiceNote
            //
            txtInvoiceNote.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInvoiceNote.Font = new Font("Tahoma", 9.2f);
            txtInvoiceNote.Location = new Point(723, 104);
            txtInvoiceNote.Name = "txtInvoiceNote";
            txtInvoiceNote.Size = new Size(185, 22);
            txtInvoiceNote.TabIndex = 16;
            //
            // lblInvoiceNote
            //
            lblInvoiceNote.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInvoiceNote.Location = new Point(912, 104);
            lblInvoiceNote.Name = "lblInvoiceNote";
            lblInvoiceNote.Size = new Size(107, 23);
            lblInvoiceNote.TabIndex = 17;
            lblInvoiceNote.Text = "Note";
            lblInvoiceNote.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtNti2
            //
            txtNti2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtNti2.Font = new Font("Tahoma", 9.2f);
            txtNti2.Location = new Point(10, 104);
            txtNti2.MaxLength = 30;
            txtNti2.Name = "txtNti2";
            txtNti2.Size = new Size(185, 22);
            txtNti2.TabIndex = 18;
            //
            // lblNti2
            //
            lblNti2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblNti2.Location = new Point(196, 104);
            lblNti2.Name = "lblNti2";
            lblNti2.Size = new Size(75, 23);
            lblNti2.TabIndex = 19;
            lblNti2.Text = "Reference 2";
            lblNti2.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtNti1
            //
            txtNti1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtNti1.Font = new Font("Tahoma", 9.2f);
            txtNti1.Location = new Point(352, 104);
            txtNti1.MaxLength = 30;
            txtNti1.Name = "txtNti1";
            txtNti1.Size = new Size(185, 22);
            txtNti1.TabIndex = 20;
            //
            // lblNti1
            //
            lblNti1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblNti1.Location = new Point(538, 104);
            lblNti1.Name = "lblNti1";
            lblNti1.Size = new Size(95, 23);
            lblNti1.TabIndex = 21;
            lblNti1.Text = "Reference 1";
            lblNti1.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtInspayable
            //
            txtInspayable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtInspayable.Font = new Font("Tahoma", 9.2f);
            txtInspayable.Location = new Point(352, 73);
            txtInspayable.Name = "txtInspayable";
            txtInspayable.ReadOnly = true;
            txtInspayable.Size = new Size(185, 22);
            txtInspayable.TabIndex = 22;
            //
            // lblInspayable
            //
            lblInspayable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInspayable.Location = new Point(539, 73);
            lblInspayable.Name = "lblInspayable";
            lblInspayable.Size = new Size(75, 23);
            lblInspayable.TabIndex = 23;
            lblInspayable.Text = "VAT share";
            lblInspayable.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtCorrectionAmount
            //
            txtCorrectionAmount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtCorrectionAmount.Font = new Font("Tahoma", 9.2f);
            txtCorrectionAmount.Location = new Point(10, 41);
            txtCorrectionAmount.Name = "txtCorrectionAmount";
            txtCorrectionAmount.ReadOnly = true;
            txtCorrectionAmount.Size = new Size(185, 22);
            txtCorrectionAmount.TabIndex = 24;
            //
            // lblCorrectionAmount
            //
            lblCorrectionAmount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCorrectionAmount.Location = new Point(196, 41);
            lblCorrectionAmount.Name = "lblCorrectionAmount";
            lblCorrectionAmount.Size = new Size(112, 23);
            lblCorrectionAmount.TabIndex = 25;
            lblCorrectionAmount.Text = "Correction amount";
            lblCorrectionAmount.TextAlign = ContentAlignment.MiddleRight;
            //
            // txtSettlementAmount
            //
            txtSettlementAmount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtSettlementAmount.Font = new Font("Tahoma", 9.2f);
            txtSettlementAmount.Location = new Point(10, 10);
            txtSettlementAmount.Name = "txtSettlementAmount";
            txtSettlementAmount.Size = new Size(185, 22);
            txtSettlementAmount.TabIndex = 26;
            //
            // lblSettlementAmount
            //
            lblSettlementAmount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblSettlementAmount.Location = new Point(196, 10);
            lblSettlementAmount.Name = "lblSettlementAmount";
            lblSettlementAmount.Size = new Size(95, 23);
            lblSettlementAmount.TabIndex = 27;
            lblSettlementAmount.Text = "Settlement amount";
            lblSettlementAmount.TextAlign = ContentAlignment.MiddleRight;
            //
            // cmbSettlementType
            //
            cmbSettlementType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbSettlementType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSettlementType.Font = new Font("Tahoma", 9.2f);
            cmbSettlementType.Location = new Point(352, 10);
            cmbSettlementType.Name = "cmbSettlementType";
            cmbSettlementType.Size = new Size(185, 22);
            cmbSettlementType.TabIndex = 28;
            //
            // lblSettlementType
            //
            lblSettlementType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblSettlementType.Location = new Point(539, 10);
            lblSettlementType.Name = "lblSettlementType";
            lblSettlementType.Size = new Size(99, 23);
            lblSettlementType.TabIndex = 29;
            lblSettlementType.Text = "Settlement type";
            lblSettlementType.TextAlign = ContentAlignment.MiddleRight;
            //
            // pnlGrid
            //
            pnlGrid.Controls.Add(dgvCorrectionDetails);
            pnlGrid.Dock = DockStyle.Fill;
            pnlGrid.Location = new Point(0, 205);
            pnlGrid.Name = "pnlGrid";
            pnlGrid.Padding = new Padding(10);
            pnlGrid.Size = new Size(1024, 301);
            pnlGrid.TabIndex = 0;
            //
            // dgvCorrectionDetails
            //
            dgvCorrectionDetails.AllowUserToAddRows = false;
            dgvCorrectionDetails.AllowUserToDeleteRows = false;
            dgvCorrectionDetails.AllowUserToOrderColumns = true;
            dgvCorrectionDetails.BackgroundColor = SystemColors.Window;
            dgvCorrectionDetails.BorderStyle = BorderStyle.Fixed3D;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = Color.FromArgb(143, 184, 200);
            columnHeadersStyle.Font = new Font("Tahoma", 9.2f, FontStyle.Bold);
            columnHeadersStyle.ForeColor = Color.Black;
            columnHeadersStyle.SelectionBackColor = Color.FromArgb(128, 169, 185);
            columnHeadersStyle.SelectionForeColor = Color.Black;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            dgvCorrectionDetails.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            dgvCorrectionDetails.ColumnHeadersHeight = 30;
            dgvCorrectionDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvCorrectionDetails.Dock = DockStyle.Fill;
            dgvCorrectionDetails.EnableHeadersVisualStyles = false;
            dgvCorrectionDetails.Font = new Font("Tahoma", 9.2f);
            dgvCorrectionDetails.Location = new Point(10, 10);
            dgvCorrectionDetails.Name = "dgvCorrectionDetails";
            dgvCorrectionDetails.RightToLeft = RightToLeft.Yes;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            rowHeadersStyle.BackColor = Color.FromArgb(143, 184, 200);
            rowHeadersStyle.Font = new Font("Tahoma", 9.2f);
            rowHeadersStyle.ForeColor = Color.Black;
            rowHeadersStyle.SelectionBackColor = Color.FromArgb(128, 169, 185);
            rowHeadersStyle.SelectionForeColor = Color.Black;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            dgvCorrectionDetails.RowHeadersDefaultCellStyle = rowHeadersStyle;
            dgvCorrectionDetails.RowHeadersWidth = 30;
            dgvCorrectionDetails.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvCorrectionDetails.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvCorrectionDetails.Size = new Size(1004, 281);
            dgvCorrectionDetails.TabIndex = 0;
            dgvCorrectionDetails.TotalRowBackColor = Color.Empty;
            dgvCorrectionDetails.TotalRowFont = new Font("Tahoma", 9.2f);
            dgvCorrectionDetails.TotalRowForeColor = Color.Empty;
            dgvCorrectionDetails.TotalRowHeight = 25;
            //
            // pnlButtons
            //
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnSaveSend);
            pnlButtons.Controls.Add(btnSave);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(0, 511);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Padding = new Padding(10);
            pnlButtons.Size = new Size(1024, 50);
            pnlButtons.TabIndex = 4;
            //
            // btnCancel
            //
            btnCancel.BackColor = Color.LightCoral;
            btnCancel.Font = new Font("Tahoma", 9.2f, FontStyle.Bold);
            btnCancel.Location = new Point(13, 7);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(120, 35);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;
            //
            // btnSaveSend
            //
            btnSaveSend.BackColor = Color.LightSkyBlue;
            btnSaveSend.Font = new Font("Tahoma", 9.2f, FontStyle.Bold);
            btnSaveSend.Location = new Point(141, 7);
            btnSaveSend.Name = "btnSaveSend";
            btnSaveSend.Size = new Size(160, 35);
            btnSaveSend.TabIndex = 1;
            btnSaveSend.Text = "Save and send";
            btnSaveSend.UseVisualStyleBackColor = false;
            btnSaveSend.Click += btnSave_Send_Click;
            //
            // btnSave
            //
            btnSave.BackColor = Color.LightGreen;
            btnSave.Font = new Font("Tahoma", 9.2f, FontStyle.Bold);
            btnSave.Location = new Point(309, 7);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(140, 35);
            btnSave.TabIndex = 2;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += btnSave_Click;
            //
            // progressLoading
            //
            progressLoading.Dock = DockStyle.Bottom;
            progressLoading.Location = new Point(0, 506);
            progressLoading.MarqueeAnimationSpeed = 30;
            progressLoading.Name = "progressLoading";
            progressLoading.Size = new Size(1024, 5);
            progressLoading.Style = ProgressBarStyle.Marquee;
            progressLoading.TabIndex = 3;
            progressLoading.Visible = false;
            //
            // FrmTaxInvoiceCorrection
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1024, 561);
            Controls.Add(pnlGrid);
            Controls.Add(pnlSettlement);
            Controls.Add(pnlHeader);
            Controls.Add(progressLoading);
            Controls.Add(pnlButtons);
            Font = new Font("Tahoma", 9.2f);
            MinimumFormSize = new Size(1016, 600);
            MinimumSize = new Size(1016, 600);
            Name = "FrmTaxInvoiceCorrection";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Correction invoice";
            WindowState = FormWindowState.Maximized;
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            pnlSettlement.ResumeLayout(false);
            pnlSettlement.PerformLayout();
            pnlGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvCorrectionDetails).EndInit();
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
