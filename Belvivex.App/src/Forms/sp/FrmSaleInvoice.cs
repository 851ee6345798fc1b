/*
 * Windows Forms window for creating, editing or viewing one sales invoice: a header of code,
 * dates, customer, description, custom fields and settlement status, above a grid of detail lines.
 * The constructor stores its services and mode flags, then runs InitializeFormAsync behind a
 * loading indicator. InitializeFormAsync builds the grid and header widgets, then either prepares
 * a new invoice or loads a stored one into the shared _invoice entity and the bound
 * _invoiceDetails list. After that it applies the read-only and permission state that the two mode
 * flags and the user's permissions select. FillInvoiceFromForm writes the header controls back
 * into _invoice, and the New and Edit actions open a fresh instance of this form through
 * FormFactory instead of changing the current one.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Reflection;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleInvoice : BaseForm
    {
        /// <summary>
        /// Header entity the form edits; the reference never changes, but its properties and
        /// InvoiceDetails collection are overwritten when an invoice is loaded or copied in, and
        /// again by FillInvoiceFromForm.
        /// </summary>
        private readonly Invoices _invoice;
        /// <summary>
        /// Grid rows as view models; they reach dgDetail only through _invoiceDetailsBindingSource,
        /// so clearing or adding here refreshes the grid without reassigning its DataSource.
        /// </summary>
        private readonly BindingList<InvoiceDetailViewModel> _invoiceDetails;
        private readonly BindingSource _invoiceDetailsBindingSource = new();
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly IInvoiceService _invoiceService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;
        /// <summary>
        /// _isNew and _isReadOnly are fixed at construction and pick one of three states in
        /// SetupFieldsReadOnlyState: new, existing and editable, or existing and read-only.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        private readonly long? _invoiceId;
        /// <summary>
        /// Id of the invoice's PersonFloatAccount; FillInvoiceFromForm copies it to
        /// PersonFloatAccountId only when it is positive, so 0 leaves the entity's value unchanged.
        /// </summary>
        private long _customerId;
        /// <summary>
        /// Defaults to 1 and falls back to 1 when a loaded invoice has no positive WarehouseId.
        /// </summary>
        private long _warehouseId = 1;
        private bool _isModified;
        private bool _isLoading;
        private bool _isInitializing;
        private bool _isSaving;
        private DataGridViewPercentAdder _percentAdder;

        private IContainer components;
        private BaseToolbar toolbar;
        private Button btnEdit;
        private Button btnConfirm;
        private Button btnNew;
        private CustomTabControl tabControl;
        private TextBox textBox1;
        private Button button1;
        private Button button2;
        private Button button3;
        private MaskedTextBox mskTxtPersianDate;
        private TextBox textBox2;
        private TextBox textBox3;
        private Label lbCode;
        private Label lblPersonFloat;
        private Label label1;
        private Label label2;
        private TextBox txtDescription;
        private TextBox txtCode;
        private Label label3;
        private TextBox textBox4;
        private Label label4;
        private TextBox txtDeductions;
        private TextBox txtAdditions;
        private TextBox txtSumWithoutVat;
        private Label label5;
        private TextBox txtAmountWithoutVat;
        private Label label6;
        private TextBox txtAmountWithVat;
        private Label label7;
        private TextBox txtSumWithVat;
        private Label label8;
        private Label label9;
        private Label label10;
        private Button button4;
        private ContextMenuStrip contextMenu1;
        private ToolStripMenuItem toolStripMenuItem1;
        /// <summary>
        /// Any columns this grid already has are cleared and rebuilt in code by SetDataGridView.
        /// </summary>
        private DataGridViewTotals dgDetail;
        private Button button5;
        private Button button6;
        private MaskedTextBox mskTxtPersianDueDate;
        private TextBox txtCustomField2;
        private Button lblCustomField2;
        private TextBox txtCustomField1;
        private Button lblCustomField1;
        private TextBox txtCustomField3;
        private Panel pnlCustomFields2;
        private Panel pnlCustomFields;
        private Panel pnlCustomFields3;
        private Button lblCustomField3;
        private TableLayoutPanel tableLayoutPanelFooter;
        private Label label11;
        private CustomComboBox cmbSettlementStatus;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Button btnSelectProduct;
        private Button btnSelectCustomer;

        public FrmSaleInvoice(long? invoiceId,
            IDbContextFactory<DBContext> dbContextFactory,
            IInvoiceService invoiceService,
            IReportService reportService,
            ICustomFieldsService customFieldsService,
            bool isNew = false,
            bool isReadOnly = false)
        {
            // The designer controls must exist before any field or control setup below touches
            // them.
            InitializeComponent();
            CreateCodeOnlyControls();

            _dbContextFactory = dbContextFactory;
            _invoiceService = invoiceService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _isNew = isNew;
            _isReadOnly = isReadOnly;
            _invoiceId = invoiceId;

            // The detail collection starts empty so that later Clear and Add calls on
            // InvoiceDetails never see a null collection.
            _invoice = new Invoices { InvoiceDetails = [] };
            _invoiceDetails = [];
            // The grid is bound to this source later, so the list must be attached first.
            _invoiceDetailsBindingSource.DataSource = _invoiceDetails;

            Text = _isNew ? AppStrings.NewInvoice : AppStrings.EditInvoice;

            // Loading runs through RunWithHiddenLoading with a loading message rather than being
            // awaited in the constructor, which cannot be async.
            this.RunWithHiddenLoading(InitializeFormAsync, AppStrings.Loading);
        }

        /// <summary>
        /// Order matters here: the grid columns must exist before data is bound and before the
        /// read-only and permission steps change individual columns, and totals are computed only
        /// after the rows are in place.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            SetDataGridView();

            ApplyCustomFields();
            InitializeSettlementStatusCombo();

            if (_isNew)
            {
                // A new invoice is always created as the cash direct sale type, and its type
                // object and id are both set so either one can be read later.
                var invoiceType = CommonService.CreateInvoiceType((long)InvoiceTypeEnums.FactorForoshCashDirect);

                _invoice.InvoiceType = invoiceType;
                _invoice.InvoiceTypeId = invoiceType.Id;

                // The next document number is requested for the current date and this invoice
                // type, so numbering follows the service's per-type sequence.
                txtCode.Text = await _invoiceService.GetNextOrderNoAsync(DateTime.Now, InvoiceTypeEnums.FactorForoshCashDirect.GetId());
                mskTxtPersianDate.Text = DateTimeHelper.GetCurrentPersianDate();
                cmbSettlementStatus.SelectedIndex = 0;
                _warehouseId = 1;
            }
            else
            {
                // Control returns here even when LoadInvoiceAsync has closed the form for a bad id
                // or a missing invoice, so the steps below still run on that form.
                await LoadInvoiceAsync();
            }

            // Created after the rows are loaded, so it works on the grid with its final columns
            // and data.
            _percentAdder = new DataGridViewPercentAdder(dgDetail);

            SetFlatStyleForAllButtons();
            // Permission checks follow the state setup: SetupFieldsReadOnlyState sets Enabled,
            // HideControlsByPermissions then sets Visible, and SetupDataGridViewPermissions can
            // loosen column ReadOnly flags in editable mode.
            SetupFieldsReadOnlyState();
            HideControlsByPermissions();
            SetupDataGridViewPermissions();
            CalculateTotalUsingAggregation(_invoiceDetails);

            _isInitializing = false;
            ApplyTheme(CurrentTheme);
        }

        /// <summary>
        /// Passes the three panel, caption and textbox groups for the custom fields to
        /// CustomFieldsCache, together with this form.
        /// </summary>
        private void ApplyCustomFields()
        {
            CustomFieldsCache.ApplyCustomFields( this,
                pnlCustomFields, lblCustomField1, txtCustomField1,
                pnlCustomFields2, lblCustomField2, txtCustomField2,
                pnlCustomFields3, lblCustomField3, txtCustomField3);
        }

        /// <summary>
        /// Loads the invoice with its customer account, person and detail lines (each with product
        /// and unit) from a short-lived context, then fills both the entity and the grid and header
        /// controls from it.
        /// </summary>
        private async Task LoadInvoiceAsync()
        {
            // A missing or non-positive id shows an error and closes the form before any query
            // runs.
            if (_invoiceId == null || _invoiceId <= 0)
            {
                DialogHelper.ShowError("شناسه فاکتور نامعتبر است", "خطا");
                Close();
                return;
            }

            _isLoading = true;

            // Each load uses its own context created from the factory, which is disposed when the
            // method ends.
            await using var db = await _dbContextFactory.CreateDbContextAsync();

            // AsNoTracking returns entities the context does not track; every navigation the form
            // reads later must be in these Include calls, because the context is gone once the
            // method returns.
            var invoice = await db.Invoices
                .Include(d => d.PersonFloatAccount)
                .Include(d => d.PersonFloatAccount.Person)
                .Include(d => d.InvoiceDetails)
                    .ThenInclude(pd => pd.Product)
                .Include(d => d.InvoiceDetails)
                    .ThenInclude(pd => pd.Unit)
                .AsNoTracking()
                .FirstOrDefaultAsync(p => p.Id == _invoiceId);

            if (invoice == null)
            {
                DialogHelper.ShowError("فاکتور مورد نظر یافت نشد", "خطا");
                Close();
                return;
            }

            CopyInvoiceData(invoice);
            // Assumes the invoice has a PersonFloatAccount; the customer id and the label below
            // both read from it.
            _customerId = _invoice.PersonFloatAccount.Id;
            _warehouseId = _invoice.WarehouseId > 0 ? _invoice.WarehouseId : 1;

            // The binding source is pointed back at the same list before the list is refilled, so
            // the grid shows the loaded rows.
            _invoiceDetailsBindingSource.DataSource = _invoiceDetails;
            _invoiceDetails.Clear();

            // Iterates a snapshot from ToList, so the loop does not enumerate the entity
            // collection directly while adding view models.
            foreach (var detail in _invoice.InvoiceDetails.ToList())
            {
                _invoiceDetails.Add(detail.ToViewModel());
            }

            // Setting DataSource to null first and then back to the binding source makes the grid
            // rebind and redraw its rows.
            dgDetail.DataSource = null;
            dgDetail.DataSource = _invoiceDetailsBindingSource;

            lbCode.Text = _invoice.OrderCode;
            txtCode.Text = _invoice.DocNo;
            lblPersonFloat.Text = _invoice.PersonFloatAccount.Name;
            mskTxtPersianDate.Text = _invoice.DocDate.ToPersianDate();
            txtDescription.Text = _invoice.Description;
            txtCustomField1.Text = _invoice.CustomField1;
            txtCustomField2.Text = _invoice.CustomField2;
            txtCustomField3.Text = _invoice.CustomField3;
            mskTxtPersianDueDate.Text = _invoice.SettlementDueDate.ToPersianDate();

            // A stored status of 0 or less has no matching combo item, so the first status is
            // selected instead.
            if (_invoice.SettlementStatusId > 0)
            {
                cmbSettlementStatus.SelectedValue = _invoice.SettlementStatusId;
            }
            else
            {
                cmbSettlementStatus.SelectedIndex = 0;
            }

            _isLoading = false;
        }

        /// <summary>
        /// The six total textboxes are always read-only; after that one of three branches applies,
        /// and each of the first two returns early.
        /// </summary>
        private void SetupFieldsReadOnlyState()
        {
            txtSumWithVat.ReadOnly = true;
            txtAmountWithVat.ReadOnly = true;
            txtAmountWithoutVat.ReadOnly = true;
            txtSumWithoutVat.ReadOnly = true;
            txtAdditions.ReadOnly = true;
            txtDeductions.ReadOnly = true;

            // New invoice: toolbar actions that need a saved invoice (settlement, delete, edit,
            // print, export) are disabled, grid columns are marked read-only when columns exist,
            // and the customer and product picker buttons are disabled before SetupEditableState
            // runs.
            if (_isNew)
            {
                toolbar.BtnInvoiceSettlement.Enabled = false;
                toolbar.BtnDelete.Enabled = false;
                toolbar.BtnEdit.Enabled = false;
                toolbar.BtnQuickPrint.Enabled = false;
                toolbar.BtnPrintWithTemplate.Enabled = false;
                toolbar.BtnToPDF.Enabled = false;
                toolbar.BtnToExcel.Enabled = false;

                if (dgDetail != null && dgDetail.Columns.Count > 0)
                {
                    SetDataGridViewColumnsReadOnly();
                }

                if (btnSelectCustomer != null)
                {
                    btnSelectCustomer.Enabled = false;
                }

                if (btnSelectProduct != null)
                {
                    btnSelectProduct.Enabled = false;
                }

                SetupEditableState();
                return;
            }

            // Existing invoice that may be edited: the same toolbar actions are disabled and grid
            // columns marked read-only, but the picker buttons keep their current state.
            if (!_isReadOnly)
            {
                toolbar.BtnInvoiceSettlement.Enabled = false;
                toolbar.BtnDelete.Enabled = false;
                toolbar.BtnEdit.Enabled = false;
                toolbar.BtnQuickPrint.Enabled = false;
                toolbar.BtnPrintWithTemplate.Enabled = false;
                toolbar.BtnToPDF.Enabled = false;
                toolbar.BtnToExcel.Enabled = false;

                if (dgDetail != null && dgDetail.Columns.Count > 0)
                {
                    SetDataGridViewColumnsReadOnly();
                }

                SetupEditableState();
                return;
            }

            // Read-only invoice: every control is made read-only or disabled first, then selected
            // controls are switched back on below.
            this.SetControlReadOnlyOrDisabled();

            if (btnSelectCustomer != null)
            {
                btnSelectCustomer.Enabled = false;
            }

            if (btnSelectProduct != null)
            {
                btnSelectProduct.Enabled = false;
            }

            if (dgDetail != null)
            {
                // Only the user-editable columns (unit, quantity, unit price, price discount,
                // discount rate and tax) need locking; the others were created read-only in
                // SetDataGridView.
                foreach (DataGridViewColumn col in dgDetail.Columns)
                {
                    string n = col.Name;
                    if (n == ConstantStrings.UserUnitName ||
                        n == ConstantStrings.UserQuantity ||
                        n == ConstantStrings.UserUnitPrice ||
                        n == ConstantStrings.UserPriceDiscount ||
                        n == ConstantStrings.UserDiscountRate ||
                        n == ConstantStrings.UserPriceDiscountTax)
                    {
                        col.ReadOnly = true;
                    }
                }
            }

            // These toolbar actions are re-enabled after the blanket disable so a stored invoice
            // can still be settled, printed, exported or deleted while its fields stay locked.
            toolbar.BtnInvoiceSettlement.Enabled = true;
            toolbar.BtnAdd.Enabled = true;
            toolbar.BtnDelete.Enabled = true;
            toolbar.BtnEdit.Enabled = true;
            toolbar.BtnQuickPrint.Enabled = true;
            toolbar.BtnPrintWithTemplate.Enabled = true;
            toolbar.BtnProfileView.Enabled = true;
            toolbar.BtnPersonWorkSheet.Enabled = true;
            toolbar.BtnToExcel.Enabled = true;
            toolbar.BtnToPDF.Enabled = true;
            toolbar.BtnExit.Enabled = true;

            // The in-form New and Edit buttons are hidden in read-only mode while Confirm stays
            // enabled.
            btnNew.Visible = false;
            btnEdit.Visible = false;

            btnConfirm.Enabled = true;
        }

        /// <summary>
        /// Controls only Visible, not Enabled, so a button can be visible yet disabled by
        /// SetupFieldsReadOnlyState or hidden even where that method enabled it.
        /// </summary>
        private void HideControlsByPermissions()
        {
            toolbar.BtnAdd.Visible = PermissionService.Check(PermissionKeys.InvoiceCreateAccess);
            toolbar.BtnDelete.Visible = PermissionService.Check(PermissionKeys.InvoiceDeleteAccess);
            toolbar.BtnView.Visible = PermissionService.Check(PermissionKeys.InvoiceViewAccess);
            toolbar.BtnEdit.Visible = PermissionService.Check(PermissionKeys.InvoiceUpdateAccess);
            // Excel export visibility is tied to the print permission and PDF to the export
            // permission.
            toolbar.BtnToExcel.Visible = PermissionService.Check(PermissionKeys.InvoicePrintAccess);
            toolbar.BtnToPDF.Visible = PermissionService.Check(PermissionKeys.InvoiceExportAccess);
            toolbar.BtnProfileView.Visible = PermissionService.Check(PermissionKeys.PersonView);
            toolbar.BtnPersonWorkSheet.Visible = PermissionService.Check(PermissionKeys.MenuAccountTaflies);
        }

        /// <summary>
        /// Runs after SetupFieldsReadOnlyState and can clear ReadOnly on the unit, unit price and
        /// price discount columns, so in editable mode it decides their final state.
        /// </summary>
        private void SetupDataGridViewPermissions()
        {
            if (dgDetail == null || dgDetail.Columns.Count == 0)
            {
                return;
            }

            // Read-only mode skips this step so the column locks set earlier are not undone.
            if (_isReadOnly)
            {
                return;
            }

            bool canEditPrices = PermissionService.Check(PermissionKeys.InvoiceDetailPriceUpdateAccess);
            bool canEditDiscount = PermissionService.Check(PermissionKeys.InvoiceDetailPriceAddAccess);

            // Unit and unit price are both governed by the price-update permission; price discount
            // uses the price-add permission.
            if (dgDetail.Columns.Contains(ConstantStrings.UserUnitName))
            {
                dgDetail.Columns[ConstantStrings.UserUnitName]!.ReadOnly = !canEditPrices;
            }

            if (dgDetail.Columns.Contains(ConstantStrings.UserUnitPrice))
            {
                dgDetail.Columns[ConstantStrings.UserUnitPrice]!.ReadOnly = !canEditPrices;
            }
            if (dgDetail.Columns.Contains(ConstantStrings.UserPriceDiscount))
            {
                dgDetail.Columns[ConstantStrings.UserPriceDiscount]!.ReadOnly = !canEditDiscount;
            }
        }

        /// <summary>
        /// Builds dgDetail's columns in code: turns on totals for quantity and amount columns,
        /// fixes every column, binds the grid and wires its events; it is meant to run once,
        /// because the event handlers and summed columns are added on each call.
        /// </summary>
        private void SetDataGridView()
        {
            dgDetail.ShowTotals = true;
            dgDetail.ColumnsToSum.AddRange(
            [
                ConstantStrings.UserQuantity,
                ConstantStrings.UserAmount,
                ConstantStrings.UserPriceDiscount,
                ConstantStrings.UserAfterDiscountAmount,
                ConstantStrings.UserDiscountAmount,
                ConstantStrings.UserNetAmount
            ]);

            // Columns are cleared and AutoGenerateColumns turned off so that only the thirteen
            // columns below appear, each bound by a DataPropertyName equal to its Name.
            dgDetail.Columns.Clear();
            dgDetail.AutoGenerateColumns = false;
            dgDetail.AllowUserToAddRows = false;
            dgDetail.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            dgDetail.Columns.AddRange(
            [
                new DataGridViewTextBoxColumn
                {
                    // The code, product name, amount and computed columns are read-only; unit,
                    // quantity, unit price, price discount, discount rate and tax have no ReadOnly
                    // flag here and stay editable until the mode and permission steps run.
                    Name = ConstantStrings.RowNumber,
                    HeaderText = ConstantStrings.UserRowNumber,
                    DataPropertyName = ConstantStrings.RowNumber,
                    Width = 45,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.ProductCode,
                    HeaderText = ConstantStrings.UserCode,
                    DataPropertyName = ConstantStrings.ProductCode,
                    Width = 130,
                    ReadOnly = true
                },
                new DataGridViewButtonColumn
                {
                    Name = ConstantStrings.UserProductName,
                    HeaderText = ConstantStrings.UserProductName,
                    DataPropertyName = ConstantStrings.UserProductName,
                    Width = 110,
                    FlatStyle = FlatStyle.Flat,
                    UseColumnTextForButtonValue = false,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserUnitName,
                    HeaderText = ConstantStrings.UserUnit,
                    DataPropertyName = ConstantStrings.UserUnitName,
                    Width = 100
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserQuantity,
                    HeaderText = ConstantStrings.Quantity,
                    DataPropertyName = ConstantStrings.UserQuantity,
                    Width = 60
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserAmount,
                    HeaderText = ConstantStrings.Amount,
                    DataPropertyName = ConstantStrings.UserAmount,
                    Width = 110,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserUnitPrice,
                    HeaderText = ConstantStrings.UnitPrice,
                    DataPropertyName = ConstantStrings.UserUnitPrice,
                    Width = 70
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserPriceDiscount,
                    HeaderText = ConstantStrings.UserPriceDiscount,
                    DataPropertyName = ConstantStrings.UserPriceDiscount,
                    Width = 100
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserAfterDiscountAmount,
                    HeaderText = ConstantStrings.UserAfterDiscountAmount,
                    DataPropertyName = ConstantStrings.UserAfterDiscountAmount,
                    Width = 110,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserDiscountRate,
                    HeaderText = ConstantStrings.UserDiscountRate,
                    DataPropertyName = ConstantStrings.UserDiscountRate,
                    Width = 70
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserDiscountAmount,
                    HeaderText = ConstantStrings.UserDiscountAmount,
                    DataPropertyName = ConstantStrings.UserDiscountAmount,
                    Width = 100,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserNetAmount,
                    HeaderText = ConstantStrings.UserNetAmount,
                    DataPropertyName = ConstantStrings.UserNetAmount,
                    Width = 110,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ConstantStrings.UserPriceDiscountTax,
                    HeaderText = ConstantStrings.UserPriceDiscountTax,
                    DataPropertyName = ConstantStrings.UserPriceDiscountTax,
                    Width = 150
                }
            ]);

            // Bound before the formatting calls, which look up columns by name.
            dgDetail.DataSource = _invoiceDetailsBindingSource;
            // Three-digit grouping covers the numeric columns and the unit name column, but not
            // the tax column.
            dgDetail.EnableThreeDigitGrouping(
                ConstantStrings.UserQuantity,
                ConstantStrings.UserUnitName,
                ConstantStrings.UserAmount,
                ConstantStrings.UserUnitPrice,
                ConstantStrings.UserPriceDiscount,
                ConstantStrings.UserAfterDiscountAmount,
                ConstantStrings.UserDiscountRate,
                ConstantStrings.UserDiscountAmount,
                ConstantStrings.UserNetAmount
            );

            dgDetail.Columns[ConstantStrings.UserQuantity]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgDetail.Columns[ConstantStrings.UserUnitPrice]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgDetail.Columns[ConstantStrings.UserDiscountRate]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            ThemeManager.SetupAlternatingRows(dgDetail, CurrentTheme);
            // Async lambdas on these events are fire-and-forget: the grid does not wait for them,
            // and an exception inside them is not returned to the caller.
            dgDetail.CellValueChanged += async (_, e) => await DgQuantityCellValueChangedAsync(e);
            // Binding and formatting errors from a cell are swallowed instead of being raised, so
            // a bad value does not throw an exception from the grid.
            dgDetail.DataError += (s, e) =>
            {
                e.ThrowException = false;
            };
            dgDetail.UserDeletingRow += async (_, e) => await dgDetail_UserDeletingRowAsync(e);
            dgDetail.MouseDown += dgDetail_MouseDown;
            dgDetail.CellClick += dgDetail_CellClick;
            dgDetail.SelectionChanged += dgDetail_SelectionChanged;
            // Custom edit controls are reapplied after every rebind, because setting DataSource
            // again recreates the rows.
            dgDetail.DataBindingComplete += (_, _) => ApplyCustomEditControls();
            dgDetail.KeyDown += async (_, e) => await dgDetail_KeyDown(e);
            dgDetail.MultiSelect = false;

            // DoubleBuffered is a protected property of DataGridView, so reflection is used to
            // switch it on; if the property is not found, the null-conditional call skips the
            // step.
            typeof(DataGridView)
                .GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
                ?.SetValue(dgDetail, true);
        }

        /// <summary>
        /// Placeholder handler: it finishes at once and changes nothing, so cell edits do not
        /// recalculate anything here.
        /// </summary>
        private async Task DgQuantityCellValueChangedAsync(DataGridViewCellEventArgs _)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Keyboard shortcuts on the current row; all of them require a bound view model with a
        /// positive Id, so rows that are not saved get no copy, paste or delete.
        /// </summary>
        private async Task dgDetail_KeyDown(KeyEventArgs e)
        {
            if (dgDetail.CurrentRow?.DataBoundItem is not InvoiceDetailViewModel row || row.Id <= 0)
            {
                return;
            }

            // Ctrl+C copies the current row; Handled and SuppressKeyPress keep the grid's own
            // clipboard copy from running as well.
            if (e.Control && e.KeyCode == Keys.C)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                copyDetailRow();
                return;
            }

            if (e.Control && e.KeyCode == Keys.V)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                await pasteRowDetailAsync();
                return;
            }

            // Ctrl+Delete copies the row before deleting it, then passes the current row to the
            // same handler the grid calls when the user deletes a row.
            if (e.Control && e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                copyDetailRow();

                if (row.Id > 0)
                {
                    await dgDetail_UserDeletingRowAsync(new DataGridViewRowCancelEventArgs(dgDetail.CurrentRow));
                }
            }
        }

        /// <summary>
        /// Fills the settlement-status combo from the enum items as Value and Description pairs and
        /// selects the first one; a failure shows a message instead of throwing.
        /// </summary>
        private void InitializeSettlementStatusCombo()
        {
            try
            {
                var statuses = AppEnumHelper.GetEnumItems<AppEnums.InvoiceSettlementStatus>()
                    .Select(typedItem => new
                    {
                        Value = typedItem.Value,
                        Description = typedItem.Description
                    })
                    .ToList();

                // DisplayMember and ValueMember name the properties of the anonymous type, so
                // renaming Value or Description breaks the binding; FillInvoiceFromForm unboxes
                // SelectedValue as long, so Value must hold a long.
                cmbSettlementStatus.DataSource = statuses;
                cmbSettlementStatus.DisplayMember = "Description";
                cmbSettlementStatus.ValueMember = "Value";
                cmbSettlementStatus.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show($"خطا در بارگذاری وضعیت تسویه: {ex.Message}", AppStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies one stored invoice into _invoice property by property and replaces its detail
        /// lines with the source's lines; throws when the source is null or has no positive Id.
        /// </summary>
        private void Populate(Invoices source)
        {
            if (source == null || source.Id <= 0)
            {
                throw new InvalidOperationException("Source invoice is invalid.");
            }

            // The source lines are captured before the copy: if InvoiceDetails is itself writable,
            // the loop makes _invoice share the source's collection, and the Clear below would
            // then empty the list being copied from.
            var sourceDetails = source.InvoiceDetails.ToList();

            // Every public property that can be both read and written is copied, navigation
            // properties included; values are assigned, so reference-type properties end up shared
            // with the source.
            var properties = typeof(Invoices).GetProperties()
                .Where(p => p is { CanRead: true, CanWrite: true });

            foreach (var id in properties
                         .Select(p => new
                         {
                             p,
                             Value = p.GetValue(source)
                         }))
            {
                id.p.SetValue(_invoice, id.Value);
            }

            _invoice.InvoiceDetails.Clear();

            foreach (var detail in sourceDetails)
            {
                _invoice.InvoiceDetails.Add(detail);
            }
        }

        /// <summary>
        /// Writes the header controls into _invoice; several fields change only when the control
        /// holds a usable value, so blank or unparsable input keeps the value the entity already
        /// had.
        /// </summary>
        private void FillInvoiceFromForm()
        {
            // Whitespace-only text keeps the current DocNo; for example a code field holding three
            // spaces leaves a loaded number unchanged.
            if (!string.IsNullOrWhiteSpace(txtCode.Text))
            {
                _invoice.DocNo = txtCode.Text;
            }

            // A masked date that does not parse as a Persian date leaves DocDate as it was rather
            // than resetting it.
            if (DateTimeHelper.TryParsePersianDateToGregorian(mskTxtPersianDate.Text, out DateTime docDate))
            {
                _invoice.DocDate = docDate;
            }

            _invoice.Description = txtDescription.Text;
            _invoice.CustomField1 = txtCustomField1.Text;
            _invoice.CustomField2 = txtCustomField2.Text;
            _invoice.CustomField3 = txtCustomField3.Text;

            if (DateTimeHelper.TryParsePersianDateToGregorian(mskTxtPersianDueDate.Text, out DateTime dueDate))
            {
                _invoice.SettlementDueDate = dueDate;
            }

            // With no selected status the id defaults to 1.
            _invoice.SettlementStatusId = cmbSettlementStatus.SelectedValue != null
                ? (long)cmbSettlementStatus.SelectedValue
                : 1;

            // Customer and warehouse ids overwrite the entity only when positive.
            if (_customerId > 0)
            {
                _invoice.PersonFloatAccountId = _customerId;
            }

            if (_warehouseId > 0)
            {
                _invoice.WarehouseId = _warehouseId;
            }

            // The pattern matches both null and any value of zero or less, and sets the type to 1
            // in each case.
            if (_invoice.InvoiceTypeId is not > 0)
            {
                _invoice.InvoiceTypeId = 1;
            }
        }

        private void btnSelectProduct_Click(object? sender, EventArgs e)
        {
            // RunSafe runs the product picker and passes it a caption for the operation.
            EventHandlerExtensions.RunSafe(ProductSelection, "انتخاب محصول");
        }

        /// <summary>
        /// Builds a new detail line from a picker result, stamped with the current session's
        /// company, branch and fiscal year and linked to whatever _invoice.Id holds at that moment.
        /// </summary>
        private InvoiceDetails CreateInvoiceDetail(SpProductSelectionResult selection)
        {
            var settings = AppSettingsHolder.CurrentSettings;

            // Quantity stays in the picked unit, CalculatedQuantity converts it to the main unit,
            // and Amount is quantity times unit price: 3 units at rate 12 and price 50,000 give
            // CalculatedQuantity 36 and Amount 150,000.
            return new InvoiceDetails
            {
                CompanyId = Current.CompanyId,
                BranchId = Current.BranchId,
                FiscalYearId = Current.FiscalYearId,
                InvoiceId = _invoice.Id,
                ProductId = selection.ProductId,
                UnitId = selection.UnitId,
                MainUnitId = selection.MainUnitId,
                Quantity = selection.Quantity,
                CalculatedQuantity = selection.Quantity * selection.ConversionRate,
                UnitPrice = selection.UnitPrice,
                Amount = selection.Quantity * selection.UnitPrice,
                DiscountPercent = null,
                DiscountAmount = null,
                TaxPercent = settings.CalculateVatByDefault ? settings.DefaultVatRate : 0m,
                TaxAmount = null,
                Description = string.Empty
            };
        }

        /// <summary>
        /// After confirmation, opens a new form with id 0 in new, editable mode and closes this one
        /// through FormFactory.ShowAndClose.
        /// </summary>
        private void CreateNewInvoice()
        {
            if (!DialogHelper.ShowQuestion("Open a new invoice?", "Confirm"))
            {
                return;
            }

            FormFactory.ShowAndClose(FormFactory.CreateSaleInvoiceForm(0, true, false), this);
        }

        /// <summary>
        /// Reopens the same invoice in a new editable, non-read-only form instance after
        /// confirmation; an invalid id shows an error and nothing opens.
        /// </summary>
        private void EditInvoice()
        {
            if (_invoiceId is null or <= 0)
            {
                DialogHelper.ShowError("Invoice id is not valid.", AppStrings.Error);
                return;
            }

            if (!DialogHelper.ShowQuestion("Open this invoice for editing?", "Confirm"))
            {
                return;
            }

            FormFactory.ShowAndClose(FormFactory.CreateSaleInvoiceForm(_invoiceId.Value, false, false), this);
        }
    }
}
