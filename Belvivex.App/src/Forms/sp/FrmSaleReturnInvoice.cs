/*
 * A Windows form creates, edits or views one sales-return invoice held in the single `_invoice`
 * instance. The constructor wires the services and an empty detail list, then runs
 * `InitializeAsync` behind a loading message. For an existing invoice, `InitializeAsync` loads the
 * record and its lines through EF Core and copies them onto `_invoice` before it fills the
 * controls. `SetupInitialState` then sets toolbar buttons and grid columns for the new, read-only
 * or edit mode. Saving validates, writes the header controls onto `_invoice` and hands it to
 * `IInvoiceService` to create or update; other commands reopen the form through `FormFactory`,
 * delete through the service or open the person profile report.
 */
using Belvivex.App.Controls;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Modules;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Localization;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.sp;
using Belvivex.App.Services.ops;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.Core.Dtos;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleReturnInvoice : BaseForm
    {
        /// <summary>
        /// The one invoice object the form edits for its whole life. Being readonly, it is never
        /// replaced: loading copies into it and saving sends this same reference to the service.
        /// </summary>
        private readonly Invoices _invoice;
        /// <summary>
        /// Detail rows shown in the grid; `_bindingSource` is pointed at this list in the
        /// constructor, and `SetupDataGridColumns` binds the grid to that source.
        /// </summary>
        private readonly BindingList<Belvivex.App.ViewModels.Sp.InvoiceDetailViewModel> _invoiceDetails;

        private readonly BindingSource _bindingSource = new BindingSource();

        private readonly IDbContextFactory<DBContext> _contextFactory;
        private readonly IInvoiceService _invoiceService;
        private readonly IReportService _reportService;
        private readonly ICustomFieldsService _customFieldsService;

        /// <summary>
        /// Zero means no customer account has been picked, and `UpdateInvoiceFromForm` then leaves
        /// the invoice's own `PersonFloatAccountId` as it is.
        /// </summary>
        private long _personFloatAccountId = 0;
        /// <summary>
        /// Starts at 1 rather than 0. Because `UpdateInvoiceFromForm` copies any positive value, an
        /// invoice saved without a warehouse change gets `WarehouseId` 1.
        /// </summary>
        private long _warehouseId = 1;

        /// <summary>
        /// Together with `_isReadOnly`, chooses one of three modes in `SetupInitialState`; `_isNew`
        /// is checked first, so new wins if both are true.
        /// </summary>
        private readonly bool _isNew;
        private readonly bool _isReadOnly;
        /// <summary>
        /// Required when `_isNew` is false. `CmdEdit_Click` and `CmdDelete_ClickAsync` also need it
        /// to be positive.
        /// </summary>
        private readonly long? _invoiceId;

        private bool _isBusy;
        private bool _rowsAdded;
        private DataGridViewPercentAdder? _percentAdder;

        private IContainer? components;
        private BaseToolbar Toolbar;
        private Button BtnSaveAndPrint;
        private Button BtnPrev;
        private Button BtnSave;
        private CustomTabControl TabControlMain;
        private TextBox TxtCustomerSearch;
        private Button BtnNext;
        private Button BtnCustomerSearch;
        private Button BtnWarehouseSearch;
        private MaskedTextBox TxtDocDateJalali;
        private TextBox TxtWarehouseSearch;
        private TextBox TxtReferenceSearch;
        private Label LblDocNumber;
        private Label LblDocDate;
        private Label LblCustomer;
        private Label LblWarehouse;
        private TextBox TxtDescription;
        private TextBox TxtDocNumber;
        private Label LblDescription;
        private TextBox TxtReceiverName;
        private Label LblReference;
        private TextBox TxtReferenceCode;
        private TextBox TxtReferenceDisplay;
        private TextBox TxtWarehouseCode;
        private Label LblReceiverName;
        private TextBox TxtWarehouseDisplay;
        private Label LblTotalCaption;
        private TextBox TxtCustomerCode;
        private Label LblTotalTaxCaption;
        private TextBox TxtCustomerDisplay;
        private Label LblTotalTax;
        private Label LblTotalNet;
        private Label LblTotal;
        private Button BtnExitContextMenu;
        private ContextMenuStrip ExitContextMenu;
        private ToolStripMenuItem GoToDocListMenuItem;
        private DataGridViewTotals DgvInvoice;
        private TableLayoutPanel TableLayoutMain;
        private Panel PanelCustomField1;
        private TextBox TxtCustomField1;
        private Button BtnCustomField1;
        private Panel PanelCustomField2;
        private TextBox TxtCustomField2;
        private Button BtnCustomField2;
        private Panel PanelCustomField3;
        private TextBox TxtCustomField3;
        private Button BtnCustomField3;
        private Button BtnReferenceSearch;
        private Button BtnCustomerSelectionDialog;
        private Button BtnProductSelectionDialog;
        private TabPage TabPageMain;
        private TabPage TabPageDetails;

        public FrmSaleReturnInvoice(
            long? invoiceId,
            IDbContextFactory<DBContext> dbContextFactory,
            IInvoiceService invoiceService,
            IReportService reportService,
            ICustomFieldsService customFieldsService,
            bool isNew = false,
            bool isReadOnly = false
        ) : base()
        {
            // Designer controls are created first, because the rest of the constructor and the
            // async load both touch them.
            InitializeComponent();

            _contextFactory = dbContextFactory;
            _invoiceService = invoiceService;
            _reportService = reportService;
            _customFieldsService = customFieldsService;
            _isNew = isNew;
            _isReadOnly = isReadOnly;

            _invoiceId = invoiceId;

            // Starts as an empty invoice with an empty lines list, so a new document has a
            // collection that `CreateInvoiceDetail` lines can join and `BindCustomerDocument` can
            // clear.
            _invoice = new Invoices
            {
                InvoiceDetails = new List<InvoiceDetails>()
            };

            _invoiceDetails = [];

            _bindingSource.DataSource = _invoiceDetails;

            // Set here so the title is right while the loading message is shown; `InitializeAsync`
            // sets the same value again once loading finishes.
            Text = _isNew ? FormTitles.SpSalesReturnNew : FormTitles.SpSalesReturn;

            // The services and flags are assigned above this call because `InitializeAsync` reads
            // `_contextFactory`, `_isNew` and `_invoiceId`.
            this.RunWithHiddenLoading(async () =>
            {
                await InitializeAsync();
            }, Resources.msgLoading);
        }

        /// <summary>
        /// Runs once from the constructor. For an existing invoice it loads and binds the record,
        /// and on a missing id or missing record it shows an error, closes the form and returns
        /// before any field is filled. For every mode it then fills fields and dropdowns and
        /// applies the mode-specific control state, in that order.
        /// </summary>
        private async Task InitializeAsync()
        {
            // Runs before the id checks, so the custom field panels are set up even on the error
            // paths that close the form.
            ApplyCustomFields();

            if (!_isNew)
            {
                if (!_invoiceId.HasValue)
                {
                    DialogHelper.ShowError(Resources.msgInvalidInvoiceId, Resources.titleError);
                    Close();
                    return;
                }

                using DBContext? context = _contextFactory.CreateDbContext();
                // Each `Include(i => i.InvoiceDetails)` is repeated because `ThenInclude`
                // continues only from the `Include` just before it. Three chains are needed to
                // load the `Product`, `Unit` and `MainUnit` of every line. The context is disposed
                // at the end of this block, so anything the form needs later must already be
                // loaded here.
                Invoices? invoice =
                    await context.Invoices
                        .Include(i => i.PersonFloatAccount)
                        .Include(i => i.Warehouse)
                        .Include(i => i.InvoiceDetails)
                        .ThenInclude(i => i.Product)
                        .Include(i => i.InvoiceDetails)
                        .ThenInclude(i => i.Unit)
                        .Include(i => i.InvoiceDetails)
                        .ThenInclude(i => i.MainUnit)
                        .FirstOrDefaultAsync(i => i.Id == _invoiceId.Value);

                if (invoice == null)
                {
                    DialogHelper.ShowError(Resources.msgInvoiceNotFound, Resources.titleError);
                    Close();
                    return;
                }

                // Reached only with a found invoice. Its `Id` equals the requested positive id, so
                // the `Id <= 0` guard in `BindCustomerDocument` does not throw here.
                BindCustomerDocument(invoice);
            }

            Text = _isNew ? FormTitles.SpSalesReturnNew : FormTitles.SpSalesReturn;
            PopulateFormFields();
            await PopulateWarehousePersonDocTypeDropdownAsync();
            // Runs last, after fields and dropdowns are filled, so its enabled, disabled and
            // read-only choices are the ones left standing.
            SetupInitialState();
        }

        private void ApplyCustomFields()
        {
            // Hands the three panel, button and textbox triples, in field order 1 to 3, to the
            // shared cache helper together with this form.
            CustomFieldsCache.ApplyCustomFields(this,
                PanelCustomField1, BtnCustomField1, TxtCustomField1,
                PanelCustomField2, BtnCustomField2, TxtCustomField2,
                PanelCustomField3, BtnCustomField3, TxtCustomField3);
        }

        /// <summary>
        /// Chooses among three modes. New and edit disable the same eight record-level toolbar
        /// buttons, call `InitializeColumns` only when the grid already has columns, and set the
        /// first focus. Read-only locks the form, makes the editable grid columns read-only and
        /// turns on the record commands while hiding both save buttons.
        /// </summary>
        private void SetupInitialState()
        {
            // Set ReadOnly state for text boxes
            TxtCustomerDisplay.ReadOnly = true;
            // Code and display boxes for customer, warehouse and reference are filled by the
            // lookups, not typed, in every mode.
            TxtCustomerCode.ReadOnly = true;
            TxtWarehouseDisplay.ReadOnly = true;
            TxtWarehouseCode.ReadOnly = true;
            TxtReferenceDisplay.ReadOnly = true;
            TxtReferenceCode.ReadOnly = true;

            // Handle form states: New, ReadOnly, or Edit (default)
            if (_isNew)
            {
                // A new document has no saved record yet, so delete, edit, settlement, payment
                // calculation, printing and export stay off.
                Toolbar.BtnDelete.Enabled = false;
                Toolbar.BtnEdit.Enabled = false;
                Toolbar.BtnPaymentMaturityCalculate.Enabled = false;
                Toolbar.BtnInvoiceSettlement.Enabled = false;
                Toolbar.BtnQuickPrint.Enabled = false;
                Toolbar.BtnPrintWithTemplate.Enabled = false;
                Toolbar.BtnToPDF.Enabled = false;
                Toolbar.BtnToExcel.Enabled = false;

                if (DgvInvoice != null && DgvInvoice.Columns.Count > 0)
                {
                    InitializeColumns();
                }

                // Null checks guard these two buttons; only the new mode turns them off in this
                // branch, while edit mode leaves them as they are.
                if (BtnProductSelectionDialog != null) BtnProductSelectionDialog.Enabled = false;

                if (BtnCustomerSelectionDialog != null) BtnCustomerSelectionDialog.Enabled = false;

                SetupInitialFocus();
            }
            else if (_isReadOnly)
            {
                // Runs before the explicit `Enabled = true` lines below, so those toolbar buttons
                // keep the states set here whatever the helper changed.
                FormHelper.SetControlReadOnlyOrDisabled(this);

                if (BtnProductSelectionDialog != null) BtnProductSelectionDialog.Enabled = false;
                if (BtnCustomerSelectionDialog != null) BtnCustomerSelectionDialog.Enabled = false;

                if (DgvInvoice != null)
                {
                    foreach (DataGridViewColumn column in DgvInvoice.Columns)
                    {
                        string columnName = column.Name;
                        // These six are exactly the columns `SetupDataGridColumns` creates without
                        // `ReadOnly`, so with that layout every grid column ends read-only.
                        bool isReadOnly =
                            columnName == ModelMetadata.InvoiceDetails.CountMain.Name ||
                            columnName == ModelMetadata.ProductsServices.Unit.Name ||
                            columnName == ModelMetadata.InvoiceDetails.UnitPrice.Name ||
                            columnName == ModelMetadata.InvoiceDetails.Quantity.Name ||
                            columnName == ModelMetadata.InvoiceDetails.DiscountPercent.Name ||
                            columnName == ModelMetadata.InvoiceDetails.Description.Name;

                        if (isReadOnly)
                        {
                            column.ReadOnly = true;
                        }
                    }
                }

                Toolbar.BtnAdd.Enabled = true;
                Toolbar.BtnDelete.Enabled = true;
                Toolbar.BtnEdit.Enabled = true;
                Toolbar.BtnQuickPrint.Enabled = true;
                Toolbar.BtnPrintWithTemplate.Enabled = true;
                Toolbar.BtnPaymentMaturityCalculate.Enabled = true;
                Toolbar.BtnInvoiceSettlement.Enabled = true;
                Toolbar.BtnProfileView.Enabled = true;
                Toolbar.BtnPersonWorkSheet.Enabled = true;
                Toolbar.BtnToExcel.Enabled = true;
                Toolbar.BtnToPDF.Enabled = true;
                Toolbar.BtnExit.Enabled = true;
                // Both save buttons are hidden rather than disabled in view mode.
                BtnSave.Visible = false;
                BtnSaveAndPrint.Visible = false;
                BtnPrev.Enabled = true;
            }
            else
            {
                Toolbar.BtnDelete.Enabled = false;
                Toolbar.BtnEdit.Enabled = false;
                Toolbar.BtnPaymentMaturityCalculate.Enabled = false;
                Toolbar.BtnInvoiceSettlement.Enabled = false;
                Toolbar.BtnQuickPrint.Enabled = false;
                Toolbar.BtnPrintWithTemplate.Enabled = false;
                Toolbar.BtnToPDF.Enabled = false;
                Toolbar.BtnToExcel.Enabled = false;

                if (DgvInvoice != null && DgvInvoice.Columns.Count > 0)
                {
                    InitializeColumns();
                }

                SetupInitialFocus();
            }
        }

        /// <summary>
        /// Sets `Visible` from permission checks, independently of the `Enabled` states in
        /// `SetupInitialState`: a button can be enabled yet hidden when the user lacks the
        /// permission. The invoice commands use the sales permission codes, and profile and
        /// worksheet use person and accounting codes.
        /// </summary>
        private void ConfigureToolbarButtons()
        {
            Toolbar.BtnAdd.Visible = PermissionService.Check("DOC_INVOICE_SALES_NEW");
            Toolbar.BtnDelete.Visible = PermissionService.Check("DOC_INVOICE_SALES_DELETE");
            Toolbar.BtnView.Visible = PermissionService.Check("DOC_INVOICE_SALES_LIST");
            Toolbar.BtnEdit.Visible = PermissionService.Check("DOC_INVOICE_SALES_EDIT");
            Toolbar.BtnInvoiceSettlement.Visible = PermissionService.Check("DOC_INVOICE_SALES_SETTLEMENT");
            Toolbar.BtnPaymentMaturityCalculate.Visible = PermissionService.Check("DOC_INVOICE_SALES_PAYMENT_CALC");
            Toolbar.BtnToExcel.Visible = PermissionService.Check("DOC_INVOICE_SALES_EXPORT_XLSX");
            Toolbar.BtnToPDF.Visible = PermissionService.Check("DOC_INVOICE_SALES_EXPORT_PDF");
            Toolbar.BtnProfileView.Visible = PermissionService.Check("PERSON_CARD_VIEW");
            Toolbar.BtnPersonWorkSheet.Visible = PermissionService.Check("ACCOUNTING_SL_VIEW");
        }

        /// <summary>
        /// Builds the grid's fixed column layout and binds it to `_bindingSource`. It then adds
        /// thousands grouping, alignment and theme rows and attaches the grid event handlers.
        /// Columns without `ReadOnly` are the ones the user can type in: count, unit, unit price,
        /// quantity, discount percent and description.
        /// </summary>
        private void SetupDataGridColumns()
        {
            DgvInvoice.ShowTotals = true;
            DgvInvoice.ColumnsToSum.AddRange([
                ModelMetadata.ProductsServices.Unit.Name,
                ModelMetadata.BaseEntity.Id.Name,
                ModelMetadata.InvoiceDetails.Quantity.Name,
                ModelMetadata.InvoiceDetails.GrossAmount.Name,
                ModelMetadata.InvoiceDetails.DiscountAmount.Name,
                ModelMetadata.InvoiceDetails.NetAmount.Name
            ]);
            // Clearing any existing columns and turning off auto-generation means only the
            // thirteen columns below are shown. Each column binds to the view model property named
            // in its `DataPropertyName`.
            DgvInvoice.Columns.Clear();
            DgvInvoice.AutoGenerateColumns = false;
            // Rows are added only through code, not through the grid's blank new row.
            DgvInvoice.AllowUserToAddRows = false;
            DgvInvoice.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Column definitions matching the design
            DgvInvoice.Columns.AddRange(
            [
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.RowNumber.Name,
                    HeaderText = Resources.ColInvoiceDetailRowNumber,
                    DataPropertyName = ModelMetadata.InvoiceDetails.RowNumber.Name,
                    Width = 45,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.ProductsServices.CodingCode.Name,
                    HeaderText = Resources.ColInvoiceDetailProductCode,
                    DataPropertyName = ModelMetadata.ProductsServices.CodingCode.Name,
                    Width = 130,
                    ReadOnly = true
                },
                new DataGridViewButtonColumn
                {
                    Name = ModelMetadata.ProductsServices.Name.Name,
                    HeaderText = Resources.ColInvoiceDetailProductTitle,
                    DataPropertyName = ModelMetadata.ProductsServices.Name.Name,
                    Width = 110,
                    FlatStyle = FlatStyle.Flat,
                    UseColumnTextForButtonValue = false,
                    ReadOnly = true,
                    DefaultCellStyle = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft
                    }
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.CountMain.Name,
                    HeaderText = Resources.ColInvoiceDetailCountMain,
                    DataPropertyName = ModelMetadata.InvoiceDetails.CountMain.Name,
                    Width = 100
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.ProductsServices.Unit.Name,
                    HeaderText = Resources.ColInvoiceDetailMainUnit,
                    DataPropertyName = ModelMetadata.ProductsServices.Unit.Name,
                    Width = 60
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.BaseEntity.Id.Name,
                    HeaderText = Resources.ColInvoiceDetailId,
                    DataPropertyName = ModelMetadata.BaseEntity.Id.Name,
                    Width = 110,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.UnitPrice.Name,
                    HeaderText = Resources.ColInvoiceDetailUnitPrice,
                    DataPropertyName = ModelMetadata.InvoiceDetails.UnitPrice.Name,
                    Width = 70
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.Quantity.Name,
                    HeaderText = Resources.ColInvoiceDetailLevel1,
                    DataPropertyName = ModelMetadata.InvoiceDetails.Quantity.Name,
                    Width = 100
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.GrossAmount.Name,
                    HeaderText = Resources.ColInvoiceDetailGross,
                    DataPropertyName = ModelMetadata.InvoiceDetails.GrossAmount.Name,
                    Width = 110,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.DiscountPercent.Name,
                    HeaderText = Resources.ColInvoiceDetailDiscountPercent,
                    DataPropertyName = ModelMetadata.InvoiceDetails.DiscountPercent.Name,
                    Width = 70
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.DiscountAmount.Name,
                    HeaderText = Resources.ColInvoiceDetailDiscountAmount,
                    DataPropertyName = ModelMetadata.InvoiceDetails.DiscountAmount.Name,
                    Width = 100,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.NetAmount.Name,
                    HeaderText = Resources.ColInvoiceDetailNetAmount,
                    DataPropertyName = ModelMetadata.InvoiceDetails.NetAmount.Name,
                    Width = 110,
                    ReadOnly = true
                },
                new DataGridViewTextBoxColumn
                {
                    Name = ModelMetadata.InvoiceDetails.Description.Name,
                    HeaderText = Resources.ColInvoiceDetailDescription,
                    DataPropertyName = ModelMetadata.InvoiceDetails.Description.Name,
                    Width = 150
                }
            ]);

            // Bound after the columns exist, so each row's values land in the matching
            // `DataPropertyName` column.
            DgvInvoice.DataSource = _bindingSource;

            DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(DgvInvoice, [
                ModelMetadata.ProductsServices.Unit.Name,
                ModelMetadata.InvoiceDetails.CountMain.Name,
                ModelMetadata.BaseEntity.Id.Name,
                ModelMetadata.InvoiceDetails.Quantity.Name,
                ModelMetadata.InvoiceDetails.GrossAmount.Name,
                ModelMetadata.InvoiceDetails.DiscountAmount.Name,
                ModelMetadata.InvoiceDetails.NetAmount.Name,
                ModelMetadata.InvoiceDetails.UnitPrice.Name,
                ModelMetadata.InvoiceDetails.DiscountPercent.Name
            ]);

            // The `!` relies on these names being among the columns added above; a missing name
            // would throw here.
            DgvInvoice.Columns[ModelMetadata.ProductsServices.Unit.Name]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DgvInvoice.Columns[ModelMetadata.InvoiceDetails.UnitPrice.Name]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DgvInvoice.Columns[ModelMetadata.InvoiceDetails.DiscountPercent.Name]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            ThemeManager.SetupAlternatingRows(DgvInvoice, CurrentTheme);

            DgvInvoice.CellValueChanged += DgvInvoice_CellValueChanged;
            // Setting `ThrowException` to false keeps a bad cell value from raising an exception
            // out of the grid.
            DgvInvoice.DataError += (_, e) => e.ThrowException = false;
            DgvInvoice.UserDeletingRow += DgvInvoice_UserDeletingRow;
            DgvInvoice.MouseDown += DgvInvoice_MouseDown;
            DgvInvoice.CellClick += DgvInvoice_CellClick;
            DgvInvoice.SelectionChanged += DgvInvoice_SelectionChanged;
            DgvInvoice.DataBindingComplete += DgvInvoice_DataBindingComplete;
            DgvInvoice.KeyDown += DgvInvoice_KeyDown;
            // With `FullRowSelect` and no multi-select, at most one whole row is selected at a
            // time.
            DgvInvoice.MultiSelect = false;

            // Sets a non-public instance property of `DataGridView`, named by `ModelMetadata`, to
            // true on this grid. The `?.` means nothing happens if reflection finds no such
            // property.
            typeof(DataGridView)
                .GetProperty(ModelMetadata.DocumentAccount.DoubleBuffered.Name, BindingFlags.NonPublic | BindingFlags.Instance)
                ?.SetValue(DgvInvoice, true);
        }

        /// <summary>
        /// Throws rather than returning when the invoice is null or has a non-positive `Id`, so
        /// callers must pass a saved record.
        /// </summary>
        private void BindCustomerDocument(Invoices invoice)
        {
            if (invoice == null || invoice.Id <= 0)
            {
                throw new InvalidOperationException(Resources.msgInvalidInvoiceId);
            }

            // _invoice is readonly, so the loaded entity's writable properties are copied onto the
            // existing instance instead of replacing the reference. Properties without a setter
            // are skipped. The lines are taken first: the copy hands _invoice the loaded collection
            // itself, which the Clear below empties.
            List<InvoiceDetails> details = invoice.InvoiceDetails.ToList();
            // `GetProperties` returns public instance properties, and the copy is shallow.
            // Reference values such as `PersonFloatAccount` and `Warehouse` end up as the same
            // objects the loaded entity holds.
            PropertyInfo[] sourceProps = typeof(Invoices).GetProperties();
            foreach (PropertyInfo prop in sourceProps.Where(p => p.CanWrite))
            {
                object? value = prop.GetValue(invoice);
                prop.SetValue(_invoice, value);
            }

            // Refills in the snapshot's order, so the line order matches what the query returned.
            _invoice.InvoiceDetails.Clear();
            foreach (InvoiceDetails detail in details)
            {
                _invoice.InvoiceDetails.Add(detail);
            }
        }

        /// <summary>
        /// Copies header controls onto `_invoice` without validating them. A blank doc number or a
        /// date that fails to parse leaves the old `DocNo` or `DocDate` in place instead of
        /// clearing it. For example, "1402/13/01" fails the Persian parse and keeps the stored
        /// date.
        /// </summary>
        private void UpdateInvoiceFromForm()
        {
            // Document header fields
            if (!string.IsNullOrWhiteSpace(TxtDocNumber.Text))
            {
                _invoice.DocNo = TxtDocNumber.Text;
            }

            // converting from Persian to Gregorian format for database insert/update 
            if (DateTimeHelper.TryParsePersianDateToGregorian(TxtDocDateJalali.Text, out DateTime dateValue))
            {
                _invoice.DocDate = dateValue;
            }

            // Only the description is trimmed: "  note " is stored as "note", while custom field
            // text is stored exactly as typed.
            _invoice.Description = TxtDescription.Text.Trim();
            _invoice.CustomField1 = TxtCustomField1.Text;
            _invoice.CustomField2 = TxtCustomField2.Text;
            _invoice.CustomField3 = TxtCustomField3.Text;

            // Update person and warehouse FK IDs
            if (_personFloatAccountId > 0)
            {
                _invoice.PersonFloatAccountId = _personFloatAccountId;
            }

            if (_warehouseId > 0)
            {
                _invoice.WarehouseId = _warehouseId;
            }

            // Always sales return (InvoiceTypeId = 3)
            _invoice.InvoiceTypeId = 3;
        }

        /// <summary>
        /// Returns whether the save succeeded together with `_invoice.Id`. On failure the id is
        /// whatever `_invoice` held; on success it is read after the service call.
        /// </summary>
        private async Task<(bool Success, long InvoiceId)> SaveInvoiceAsync()
        {
            // Validate form
            if (!ValidateForm())
            {
                // Returning before `UpdateInvoiceFromForm` means a failed check leaves `_invoice`
                // untouched by the current control values.
                return (false, _invoice.Id);
            }

            // Setup save configuration for Sales Return
            InvoiceSaveOptions saveOptions = new()
            {
                ReferenceInvoiceId = _invoice.ReferenceInvoiceId,
                ProcessInventory = false,
                ReverseInventory = true,
                IsDebit = false,
                TransactionTag = $"فاکتور برگشت از فروش",
                VoucherTag = $"فاکتور برگشت از فروش",
                Context = this
            };

            // Update invoice from form
            UpdateInvoiceFromForm();

            // Determine if adding or editing
            bool isEdit = _invoice.Id > 0;

            // The same reference as `_invoice`, so any `Id` the service sets on the object it
            // receives is the value returned below.
            Invoices invoice = _invoice;

            // Call service to create or update
            ServiceResult<Invoices> serviceResult = isEdit ?
                await _invoiceService.UpdateAsync(invoice, saveOptions) :
                await _invoiceService.CreateAsync(invoice, saveOptions);

            if (serviceResult.Success)
            {
                return (true, _invoice.Id);
            }

            // Show error message from service
            string errorMessage = serviceResult.Message ?? Resources.msgErrorSavingSaleReturnInvoice;
            DialogHelper.ShowError(errorMessage, Resources.titleError);

            return (false, _invoice.Id);
        }

        private void BtnSave_Click(object? sender, EventArgs e)
        {
            // Click handlers return void, so the async save goes through `RunSafe` along with the
            // message to show when it fails.
            EventHandlerExtensions.RunSafe(SaveAsync, Resources.msgErrorSavingSaleReturnInvoice);
        }

        /// <summary>
        /// Turns one picker result into a detail entity stamped with the current company, branch
        /// and fiscal year. For example, quantity 2, conversion rate 12 and unit price 1500 give
        /// `CalculatedQuantity` 24 and `Amount` 3000. Discounts and tax amount are left null, and
        /// the tax percent is the default VAT rate only when the setting says to apply it,
        /// otherwise 0.
        /// </summary>
        private InvoiceDetails CreateInvoiceDetail(SpProductSelectionResult result)
        {
            return new InvoiceDetails
            {
                CompanyId = Current.CompanyId,
                BranchId = Current.BranchId,
                FiscalYearId = Current.FiscalYearId,
                InvoiceId = _invoice.Id,
                ProductId = result.ProductId,
                UnitId = result.UnitId,
                MainUnitId = result.MainUnitId,
                Quantity = result.Quantity,
                CalculatedQuantity = result.Quantity * result.ConversionRate,
                UnitPrice = result.UnitPrice,
                Amount = result.Quantity * result.UnitPrice,
                DiscountPercent = null,
                DiscountAmount = null,
                TaxPercent = AppSettingsHolder.CurrentSettings.CalculateVatByDefault
                    ? AppSettingsHolder.CurrentSettings.DefaultVatRate
                    : 0m,
                TaxAmount = null,
                Description = ""
            };
        }

        /// <summary>
        /// After confirmation, opens a fresh form built with id 0 and `true`, and passes this form
        /// to `ShowAndClose`.
        /// </summary>
        private void CmdNew_Click()
        {
            if (!DialogHelper.ShowQuestion(Resources.msgConfirmOpenNewForm, Resources.titleConfirm))
            {
                return;
            }

            Belvivex.App.Utilities.FormFactory.ShowAndClose(
                Belvivex.App.Utilities.FormFactory.CreateSaleReturnInvoiceForm(0, true),
                this);
        }

        /// <summary>
        /// Needs a positive `_invoiceId`, then after confirmation reopens the same invoice through
        /// `FormFactory`. It passes `false` where `CmdNew_Click` passes `true`.
        /// </summary>
        private void CmdEdit_Click()
        {
            if (_invoiceId == null || _invoiceId <= 0)
            {
                DialogHelper.ShowError(Resources.msgNoInvoiceToEdit, Resources.titleError);
                return;
            }

            if (!DialogHelper.ShowQuestion(Resources.msgConfirmEditForm, Resources.titleConfirm))
            {
                return;
            }

            Belvivex.App.Utilities.FormFactory.ShowAndClose(
                Belvivex.App.Utilities.FormFactory.CreateSaleReturnInvoiceForm(_invoiceId.Value, false),
                this);
        }

        /// <summary>
        /// Needs a positive `_invoiceId` and a confirmation before calling `DeleteAsync`. On
        /// success it sets `DialogResult` to OK before closing, which a caller that used
        /// `ShowDialog` receives. On failure the form stays open with the service message or a
        /// generic one.
        /// </summary>
        private async Task CmdDelete_ClickAsync()
        {
            if (_invoiceId == null || _invoiceId <= 0)
            {
                DialogHelper.ShowError(Resources.msgNoInvoiceToDelete, Resources.titleError);
                return;
            }

            if (!DialogHelper.ShowQuestion(Resources.msgConfirmDelete, Resources.titleConfirmDeletion))
            {
                return;
            }

            ServiceResult<bool> result = await _invoiceService.DeleteAsync(_invoiceId.Value);

            if (result.Success)
            {
                DialogHelper.ShowInfo(Resources.msgDeleted, Resources.titleInfo);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                DialogHelper.ShowError(result.Message ?? Resources.msgDeleteError, Resources.titleError);
            }
        }

        /// <summary>
        /// Opens the profile report only when the invoice has a positive person account id, and
        /// otherwise asks for a customer first. The button is turned off while this runs, and
        /// because `Show` is modeless it is turned back on as soon as the report window opens.
        /// </summary>
        private void ShowPersonProfile()
        {
            Toolbar.BtnProfileView.Enabled = false;

            if (_invoice.PersonFloatAccountId > 0)
            {
                FrmPersonProfileReport profileReport = new FrmPersonProfileReport(_contextFactory, _invoice.PersonFloatAccountId);
                profileReport.Show();
            }
            else
            {
                CustomMessageBox.Show(Resources.msgSelectCustomerFirst, Resources.titleError);
            }

            Toolbar.BtnProfileView.Enabled = true;
        }
    }
}
