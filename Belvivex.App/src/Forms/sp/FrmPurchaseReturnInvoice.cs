/*
 * Drives the purchase-return invoice window, holding one `Invoices` object that it fills either
 * from a loaded invoice or from the form's controls. The constructor stores the services, then
 * runs the async initialization behind a hidden loading indicator. The detail lines live in a
 * `BindingList` of view models, which reaches the grid through a `BindingSource`. Grid event
 * handlers recalculate totals, open the product picker and remove a row when the remove flag is
 * armed. The mode flags (`_isNew` and `_isReadOnly`) decide which toolbar buttons are enabled and
 * which fields and columns stay editable, while permission checks decide which buttons are
 * visible.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.ViewModels.Sp;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using System.Drawing;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Dtos;
using Belvivex.App.Services.ops;
using Belvivex.App.Forms.Reports.Prs;

namespace Belvivex.App.Forms.sp;

public partial class FrmPurchaseReturnInvoice : BaseForm
{
    private Button btnOk;
    private Button btnEditProduct;
    private Button btnClose;
    private IContainer components = null;
    private CustomTabControl customTabControl;
    private TabPage tabPage1InvoiceInfo;
    private TabPage tabPage3;
    private TextBox txtInvoiceNo;
    private Button btnShowPersonStatus;
    private Button btnFindPerson;
    private Button btnPersianShamsiDate;
    private MaskedTextBox txtPersianDate;
    private TextBox txtPersonName;
    private TextBox txtPersonReference;
    private Label label21;
    private Label label5;
    private Label label4;
    private Label label19;
    private TextBox txtInvoiceDescription;
    private TextBox txtDocumentNo;
    private Label lblBalance;
    private TextBox txtDueDate;
    private Label label12;
    private TextBox txtContract;
    private TextBox txtPurchaseOrder;
    private TextBox txtReceiptAndDispatch;
    private Label label8;
    private TextBox txtContact;
    private Label label9;
    private TextBox txtAddress;
    private Label label23;
    private TextBox txtSettlement;
    private Label label22;
    private Label label24;
    private Label label25;
    private Button btnShowSettlement;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private DataGridViewTotals dataGridViewInvoiceDetails;
    private TableLayoutPanel tlpTabPage3;
    private Panel pnlCustomField1;
    private TextBox _customField1;
    private Button _CustomBtn1;
    private Panel pnlCustomField2;
    private TextBox _customField2;
    private Button _CustomBtn2;
    private Panel pnlCustomField3;
    private TextBox _customField3;
    private Button _CustomBtn3;
    private Button btnDueDateShamsiDate;
    private Button btnSubmitter;
    private Button btnSave;
    private BaseToolbar baseSubToolbar;
    private bool _enableCalculatedChangedEvent = false;
    /// <summary>
    /// The reference is fixed at construction, but its contents are overwritten by
    /// `CopyInvoiceToSave` when an invoice is loaded and by `BindFormToObj` from the form fields.
    /// </summary>
    private readonly Invoices objInvoiceToSave;
    /// <summary>
    /// The grid rows are backed by this list, so adding to or removing from it changes the grid
    /// directly.
    /// </summary>
    private readonly BindingList<InvoiceDetailViewModel> _invoiceDetailsBindingList;
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly BindingSource _bindingSource = new();
    private readonly IInvoiceService _invoiceService;
    private readonly IReportService _reportService;
    private readonly ICustomFieldsService _customFieldsService;
    private readonly bool _isNew;
    private readonly bool _isReadOnly;
    private readonly long? _invoiceId;
    /// <summary>
    /// This value is written to `PersonFloatAccountId` only when positive, so zero leaves the
    /// invoice's existing person in place.
    /// </summary>
    private long _personId;
    private long _warehouseId = 1; // Default to warehouse 1
    /// <summary>
    /// This one-shot flag is read and then cleared by the grid's `SelectionChanged` handler, so
    /// arming it removes at most one row.
    /// </summary>
    private bool _IsActiveRowBtnRemove;
    private DataGridViewPercentAdder _dataGridViewAppendPercentAmount;

    public FrmPurchaseReturnInvoice(long? invoiceId, IDbContextFactory<DBContext> dbContextFactory, IInvoiceService invoiceService, IReportService reportService, ICustomFieldsService customFieldsService, bool isNew = false, bool isReadOnly = false)
    {
        // Controls must exist before the binding source and title are set below.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _invoiceService = invoiceService;
        _reportService = reportService;
        _customFieldsService = customFieldsService;
        _isNew = isNew;
        _isReadOnly = isReadOnly;
        _invoiceId = invoiceId;
        objInvoiceToSave = new Invoices { InvoiceDetails = new List<InvoiceDetails>() };
        _invoiceDetailsBindingList = [];
        // The list is attached to the binding source here, before the async initialization starts,
        // so any grid bound to `_bindingSource` sees this same list instance.
        _bindingSource.DataSource = _invoiceDetailsBindingList;
        // The title depends only on `_isNew`; a read-only view of an existing invoice gets the
        // edit title.
        Text = _isNew ? LabelStrings.NewPurchaseReturnInvoice : LabelStrings.EditPurchaseReturnInvoice;
        this.RunWithHiddenLoading(async () => { await InitializeFormAsync(); }, GeneralStringConstants.PleaseWait);
    }

    private void RefreshCustomField()
    {
        // This passes the three panel, button and text box triples for the custom fields to the
        // shared cache helper.
        CustomFieldsCache.ApplyCustomFields(
            this,
            pnlCustomField1, _CustomBtn1, _customField1,
            pnlCustomField2, _CustomBtn2, _customField2,
            pnlCustomField3, _CustomBtn3, _customField3);
    }

    private void EnforceSecuritySettings()
    {
        // These six fields are set read-only before the mode checks, so they can't be typed into
        // in any mode.
        txtSettlement.ReadOnly = true;
        txtAddress.ReadOnly = true;
        txtContact.ReadOnly = true;
        txtReceiptAndDispatch.ReadOnly = true;
        txtPurchaseOrder.ReadOnly = true;
        txtContract.ReadOnly = true;

        // `_isNew` is tested first, so a form created with both `isNew` and `isReadOnly` set
        // follows the new-invoice branch.
        if (_isNew)
        {
            // These actions are disabled while an invoice is being entered.
            baseSubToolbar.BtnDelete.Enabled = false;
            baseSubToolbar.BtnEdit.Enabled = false;
            baseSubToolbar.BtnPaymentMaturityCalculate.Enabled = false;
            baseSubToolbar.BtnInvoiceSettlement.Enabled = false;
            baseSubToolbar.BtnQuickPrint.Enabled = false;
            baseSubToolbar.BtnPrintWithTemplate.Enabled = false;
            baseSubToolbar.BtnToPDF.Enabled = false;
            baseSubToolbar.BtnToExcel.Enabled = false;
            // The check on column count lets this run before the grid columns have been built
            // without touching an empty column collection.
            if (dataGridViewInvoiceDetails is not null && dataGridViewInvoiceDetails.Columns.Count > 0)
            {
                SetupReadOnlyColumns();
            }

            SetupNewInvoiceControls();
            return;
        }

        // An existing invoice opened for editing gets the same disabled toolbar and read-only
        // columns as a new one, but not `SetupNewInvoiceControls`.
        if (!_isReadOnly)
        {
            baseSubToolbar.BtnDelete.Enabled = false;
            baseSubToolbar.BtnEdit.Enabled = false;
            baseSubToolbar.BtnPaymentMaturityCalculate.Enabled = false;
            baseSubToolbar.BtnInvoiceSettlement.Enabled = false;
            baseSubToolbar.BtnQuickPrint.Enabled = false;
            baseSubToolbar.BtnPrintWithTemplate.Enabled = false;
            baseSubToolbar.BtnToPDF.Enabled = false;
            baseSubToolbar.BtnToExcel.Enabled = false;
            if (dataGridViewInvoiceDetails is not null && dataGridViewInvoiceDetails.Columns.Count > 0)
            {
                SetupReadOnlyColumns();
            }

            return;
        }

        // The read-only view starts by making the whole form read-only or disabled. The specific
        // enables further down are assigned after this call, so their values are the ones left in
        // place.
        FormHelper.SetControlReadOnlyOrDisabled(this);

        /*غیرفعال کردن دکمات*/
        btnSave.Enabled = false;
        btnSubmitter.Enabled = false;

        // Set specific columns as ReadOnly
        if (dataGridViewInvoiceDetails is not null)
        {
            // This loop locks the six user-editable columns by name; every other column is already
            // created read-only in `SetupDataGridViewColumns`.
            foreach (DataGridViewColumn column in dataGridViewInvoiceDetails.Columns)
            {
                if (column.Name is nameof(InvoiceDetailViewModel.UnitPrice)
                    or nameof(InvoiceDetailViewModel.Quantity)
                    or nameof(InvoiceDetailViewModel.DiscountPercent)
                    or nameof(InvoiceDetailViewModel.DiscountAmount)
                    or nameof(InvoiceDetailViewModel.TaxPercent)
                    or nameof(InvoiceDetailViewModel.DetailDescription))
                {
                    column.ReadOnly = true;
                }
            }
        }

        // The toolbar actions below are switched back on for viewing, printing and export, and the
        // OK and Close buttons are hidden.
        baseSubToolbar.BtnAdd.Enabled = true;
        baseSubToolbar.BtnDelete.Enabled = true;
        baseSubToolbar.BtnEdit.Enabled = true;
        baseSubToolbar.BtnQuickPrint.Enabled = true;
        baseSubToolbar.BtnPrintWithTemplate.Enabled = true;
        baseSubToolbar.BtnPaymentMaturityCalculate.Enabled = true;
        baseSubToolbar.BtnInvoiceSettlement.Enabled = true;
        baseSubToolbar.BtnProfileView.Enabled = true;
        baseSubToolbar.BtnPersonWorkSheet.Enabled = true;
        baseSubToolbar.BtnToExcel.Enabled = true;
        baseSubToolbar.BtnToPDF.Enabled = true;
        baseSubToolbar.BtnExit.Enabled = true;

        btnClose.Visible = false;
        btnOk.Visible = false;
        btnEditProduct.Enabled = true;
    }

    private void ApplyToolbarPermissions()
    {
        /*مشاهده*/
        baseSubToolbar.BtnAdd.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsNewInvoice);
        // These settings control visibility only, independently of the `Enabled` states set in
        // `EnforceSecuritySettings`, so a button can be enabled yet hidden. The two print buttons
        // are not tied to a permission here.
        baseSubToolbar.BtnDelete.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsDeleteInvoice);
        baseSubToolbar.BtnView.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsViewInvoice);
        baseSubToolbar.BtnEdit.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsUpdateInvoice);
        baseSubToolbar.BtnInvoiceSettlement.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsInvoiceSettlement);
        baseSubToolbar.BtnPaymentMaturityCalculate.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsPaymentMaturityCalculate);
        baseSubToolbar.BtnToExcel.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsExcelOutput);
        baseSubToolbar.BtnToPDF.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsPdfOutput);
        baseSubToolbar.BtnProfileView.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsCommercialDocument);
        baseSubToolbar.BtnPersonWorkSheet.Visible = Session.PermissionService.Check(PermissionStringConstants.PurchaseReturnsWorkSheet);
    }

    private void SetupDataGridViewColumns()
    {
        // The totals row sums the five money columns named below.
        dataGridViewInvoiceDetails.ShowTotals = true;
        dataGridViewInvoiceDetails.ColumnsToSum.AddRange([nameof(InvoiceDetailViewModel.Amount), nameof(InvoiceDetailViewModel.DiscountAmount), nameof(InvoiceDetailViewModel.AmountAfterDiscount), nameof(InvoiceDetailViewModel.TaxAmount), nameof(InvoiceDetailViewModel.NetAmount)]);

        // Columns are built by hand with auto-generation off, so only the listed view-model
        // properties appear. Each column maps to its property through `DataPropertyName`.
        dataGridViewInvoiceDetails.Columns.Clear();
        dataGridViewInvoiceDetails.AutoGenerateColumns = false;
        dataGridViewInvoiceDetails.AllowUserToAddRows = false;
        dataGridViewInvoiceDetails.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridViewInvoiceDetails.Columns.AddRange(new DataGridViewColumn[]
        {
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.RowNumber), HeaderText = LabelStrings.Row, DataPropertyName = nameof(InvoiceDetailViewModel.RowNumber), Width = 45, ReadOnly = true },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.ProductId), HeaderText = LabelStrings.ProductCode, DataPropertyName = nameof(InvoiceDetailViewModel.ProductId), Width = 130, ReadOnly = true },
            new DataGridViewButtonColumn
            { Name = nameof(InvoiceDetailViewModel.ProductName), HeaderText = LabelStrings.ProductName, DataPropertyName = nameof(InvoiceDetailViewModel.ProductName), Width = 110, FlatStyle = FlatStyle.Flat, UseColumnTextForButtonValue = false, ReadOnly = true,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft
            }
            },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.UnitPrice), HeaderText = LabelStrings.PurchasePricePerUnit, DataPropertyName = nameof(InvoiceDetailViewModel.UnitPrice), Width = 100 },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.Quantity), HeaderText = LabelStrings.Quantity, DataPropertyName = nameof(InvoiceDetailViewModel.Quantity), Width = 60 },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.Amount), HeaderText = LabelStrings.Amount, DataPropertyName = nameof(InvoiceDetailViewModel.Amount), Width = 110, ReadOnly = true },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.DiscountPercent), HeaderText = WarningStrings.Discount_Percent, DataPropertyName = nameof(InvoiceDetailViewModel.DiscountPercent), Width = 70 },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.DiscountAmount), HeaderText = LabelStrings.DiscountAmount, DataPropertyName = nameof(InvoiceDetailViewModel.DiscountAmount), Width = 100 },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.AmountAfterDiscount), HeaderText = LabelStrings.AmountAfterDiscount, DataPropertyName = nameof(InvoiceDetailViewModel.AmountAfterDiscount), Width = 110, ReadOnly = true },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.TaxPercent), HeaderText = LabelStrings.TaxType, DataPropertyName = nameof(InvoiceDetailViewModel.TaxPercent), Width = 70 },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.TaxAmount), HeaderText = LabelStrings.TaxAmount, DataPropertyName = nameof(InvoiceDetailViewModel.TaxAmount), Width = 100, ReadOnly = true },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.NetAmount), HeaderText = LabelStrings.NetAmount, DataPropertyName = nameof(InvoiceDetailViewModel.NetAmount), Width = 110, ReadOnly = true },
            new DataGridViewTextBoxColumn
            { Name = nameof(InvoiceDetailViewModel.DetailDescription), HeaderText = LabelStrings.DetailDescription, DataPropertyName = nameof(InvoiceDetailViewModel.DetailDescription), Width = 150 },
        });

        // The data source is assigned after the columns exist, so binding fills the declared
        // columns instead of generating new ones.
        dataGridViewInvoiceDetails.DataSource = _bindingSource;

        // Apply three-digit number grouping to numeric columns
        DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(
            dataGridViewInvoiceDetails,
            nameof(InvoiceDetailViewModel.Amount),
            nameof(InvoiceDetailViewModel.Quantity),
            nameof(InvoiceDetailViewModel.UnitPrice),
            nameof(InvoiceDetailViewModel.DiscountAmount),
            nameof(InvoiceDetailViewModel.AmountAfterDiscount),
            nameof(InvoiceDetailViewModel.TaxAmount),
            nameof(InvoiceDetailViewModel.NetAmount),
            nameof(InvoiceDetailViewModel.CalculatedUnitPrice),
            nameof(InvoiceDetailViewModel.AmountRial),
            nameof(InvoiceDetailViewModel.DiscountAmountRial),
            nameof(InvoiceDetailViewModel.CalculatedQuantity),
            nameof(InvoiceDetailViewModel.DiscountPercent),
            nameof(InvoiceDetailViewModel.TaxPercent)
        );

        // The quantity and percentage columns are centred, while the other numeric columns keep
        // the alignment the formatter gives them.
        dataGridViewInvoiceDetails.Columns[nameof(InvoiceDetailViewModel.Quantity)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewInvoiceDetails.Columns[nameof(InvoiceDetailViewModel.DiscountPercent)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewInvoiceDetails.Columns[nameof(InvoiceDetailViewModel.TaxPercent)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        ThemeManager.SetupAlternatingRows(dataGridViewInvoiceDetails, CurrentTheme);

        dataGridViewInvoiceDetails.CellValueChanged += (s, e) =>
        {
            // The indexes follow the `AddRange` order above: 2 is `ProductName` and 3 is
            // `UnitPrice`. Inserting or reordering columns changes which edits trigger a totals
            // recalculation.
            if (dataGridViewInvoiceDetails.CurrentCell?.ColumnIndex is 2 or 3)
            {
                this.RunSafe(() => CalculateAndSetInvoiceTotals(this));
            }
        };

        // Setting `ThrowException` to false means a value the grid cannot convert, such as letters
        // typed into a numeric cell, produces no exception dialog.
        dataGridViewInvoiceDetails.DataError += (s, e) => e.ThrowException = false;

        // Disable default delete action
        dataGridViewInvoiceDetails.UserDeletingRow += (s, e) => e.Cancel = true;

        // Enable right-click to select row
        dataGridViewInvoiceDetails.MouseDown += (s, e) =>
        {
            // A right-click makes the clicked row the only selected and current row, so anything
            // acting on the current row afterwards uses the row under the mouse. Clicks on headers
            // or empty space (`RowIndex` -1) change nothing.
            if (e.Button == MouseButtons.Right)
            {
                var hit = dataGridViewInvoiceDetails.HitTest(e.X, e.Y);
                if (hit.RowIndex >= 0)
                {
                    dataGridViewInvoiceDetails.ClearSelection();
                    dataGridViewInvoiceDetails.Rows[hit.RowIndex].Selected = true;
                    dataGridViewInvoiceDetails.CurrentCell = dataGridViewInvoiceDetails.Rows[hit.RowIndex].Cells[0];
                }
            }
        };
        dataGridViewInvoiceDetails.CellClick += async (s, e) =>
        {
            // Product lists are validated on every cell click, before the column is checked.
            await ValidateProductLists();

            if (e.RowIndex >= 0 &&
                ((DataGridView)s).Columns[e.ColumnIndex].Name == nameof(InvoiceDetailViewModel.ProductName))
            {
                // The pending cell edit is committed first, so the bound item holds the typed
                // value before the product picker changes the row.
                dataGridViewInvoiceDetails.CommitEdit(DataGridViewDataErrorContexts.Commit);
                this.RunSafe(() => SelectProductInGrid(this));
            }
        };

        dataGridViewInvoiceDetails.SelectionChanged += (s, e) =>
        {
            // Rows are removed here only while entering a new invoice and only when the remove
            // flag was armed. The `finally` block disarms the flag even on the early return or an
            // error.
            if (_isNew && _IsActiveRowBtnRemove)
            {
                try
                {
                    if (dataGridViewInvoiceDetails.CurrentRow is null ||
                        dataGridViewInvoiceDetails.CurrentRow.Index >= _invoiceDetailsBindingList.Count ||
                        dataGridViewInvoiceDetails.CurrentRow.IsNewRow)
                    {
                        return;
                    }

                    // The removal is deferred until the current event has returned, so the bound
                    // list isn't changed while the grid is still handling the selection change.
                    // The index is checked again inside the callback because the current row may
                    // have changed in the meantime. For example, with three lines and current row
                    // 1, the line at index 1 is removed, two remain and the totals are
                    // recalculated.
                    dataGridViewInvoiceDetails.BeginInvoke(new Action(() =>
                    {
                        if (dataGridViewInvoiceDetails.CurrentRow is { IsNewRow: false, Index: >= 0 } &&
                            dataGridViewInvoiceDetails.CurrentRow.Index < _invoiceDetailsBindingList.Count)
                        {
                            _invoiceDetailsBindingList.RemoveAt(dataGridViewInvoiceDetails.CurrentRow.Index);
                            this.RunSafe(() => CalculateAndSetInvoiceTotals(this));
                        }
                    }));
                }
                catch (Exception ex)
                {
                    this.RunSafe(() => this.LogErrorAsync(ex));
                    DialogHelper.ShowError(MessageStrings.ProcessCouldNotBeCompletedDueToAnError, GeneralStringConstants.Error);
                }
                finally
                {
                    _IsActiveRowBtnRemove = false;
                }
            }
        };

        // After each rebind no cell is left current, and any row whose background was set to gold
        // is returned to the default colour.
        dataGridViewInvoiceDetails.DataBindingComplete += (s, e) =>
        {
            dataGridViewInvoiceDetails.CurrentCell = null;
            foreach (DataGridViewRow row in dataGridViewInvoiceDetails.Rows)
            {
                if (row.DefaultCellStyle.BackColor == Color.Gold)
                {
                    row.DefaultCellStyle.BackColor = Color.Empty;
                }
            }
        };

        dataGridViewInvoiceDetails.KeyDown += (s, e) => this.HandleDataGridViewKeyDown(s, e);
        // `DoubleBuffered` is a non-public property, so it is set through reflection to reduce
        // redraw flicker. If the property is not found, the null-conditional call does nothing.
        typeof(DataGridView).GetProperty(AppPropertyNames.DoubleBuffered, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(dataGridViewInvoiceDetails, true);
        dataGridViewInvoiceDetails.MultiSelect = false;
    }

    private void CopyInvoiceToSave(Invoices primaryObj)
    {
        // Only an invoice that exists with a positive `Id` can be copied; anything else throws,
        // and no fields are changed.
        if (primaryObj is null || primaryObj.Id <= 0)
        {
            throw new InvalidOperationException(MessageStrings.InvoiceNotFoundForEditing);
        }

        // Id and the audit fields are skipped, so objInvoiceToSave keeps its own Id and
        // creation/update stamps while every other writable property takes the loaded invoice's
        // value. The lines are taken first: the copy hands over the loaded collection itself,
        // which the Clear below empties.
        var details = primaryObj.InvoiceDetails.ToList();
        foreach (var prop in typeof(Invoices).GetProperties().Where(p => p.CanWrite && p.Name != nameof(Invoices.Id) && p.Name != nameof(Invoices.CreatedAt) && p.Name != nameof(Invoices.CreatedByUserId) && p.Name != nameof(Invoices.UpdatedAt) && p.Name != nameof(Invoices.UpdatedByUserId)))
        {
            var value = prop.GetValue(primaryObj);
            prop.SetValue(objInvoiceToSave, value);
        }

        objInvoiceToSave.InvoiceDetails.Clear();
        foreach (var item in details)
        {
            objInvoiceToSave.InvoiceDetails.Add(item);
        }
    }

    private void BindFormToObj()
    {
        // A blank document number or a date that doesn't parse as a Persian date leaves the
        // previous value in place. Description and custom fields, by contrast, are overwritten
        // even when empty.
        if (!string.IsNullOrWhiteSpace(txtDocumentNo.Text))
        {
            objInvoiceToSave.DocNo = txtDocumentNo.Text;
        }

        if (DateTimeHelper.TryParsePersianDateToGregorian(txtPersianDate.Text, out var docDate))
        {
            objInvoiceToSave.DocDate = docDate;
        }

        objInvoiceToSave.Description = txtInvoiceDescription.Text;
        objInvoiceToSave.CustomField1 = _customField1.Text;
        objInvoiceToSave.CustomField2 = _customField2.Text;
        objInvoiceToSave.CustomField3 = _customField3.Text;

        if (_personId > 0)
        {
            objInvoiceToSave.PersonFloatAccountId = _personId;
        }

        if (_warehouseId > 0)
        {
            objInvoiceToSave.WarehouseId = _warehouseId;
        }

        // The invoice type is forced to 4 on every bind, whatever value was copied from the loaded
        // invoice.
        objInvoiceToSave.InvoiceTypeId = 4;
    }

    private void btnShowPersonStatus_Click(object sender, EventArgs e)
    {
        // The async person-status display is wrapped so that any error shows the generic process
        // error message instead of propagating.
        EventHandlerExtensions.RunSafe(ShowPersonProgressAsync, MessageStrings.ProcessCouldNotBeCompletedDueToAnError);
    }

    private InvoiceDetails CreateInvoiceDetail(SpProductSelectionResult selection)
    {
        // `InvoiceId` takes `objInvoiceToSave.Id` at the moment the line is created. Quantity is
        // converted to the main unit by the conversion rate: quantity 3, rate 12 and price 5000
        // give `CalculatedQuantity` 36 and `Amount` 15000. Discount and tax amounts start null,
        // and `TaxPercent` is the default VAT rate only when the setting is on, otherwise 0.
        return new InvoiceDetails
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            InvoiceId = objInvoiceToSave.Id,
            ProductId = selection.ProductId,
            UnitId = selection.UnitId,
            MainUnitId = selection.MainUnitId,
            Quantity = selection.Quantity,
            CalculatedQuantity = selection.Quantity * selection.ConversionRate,
            UnitPrice = selection.UnitPrice,
            Amount = selection.Quantity * selection.UnitPrice,
            DiscountPercent = null,
            DiscountAmount = null,
            TaxPercent = AppSettingsHolder.CurrentSettings.CalculateVatByDefault ? AppSettingsHolder.CurrentSettings.DefaultVatRate : 0m,
            TaxAmount = null,
            PurchaseCost = null,
            Description = string.Empty
        };
    }

    private void OpenNewInvoiceForm()
    {
        // The user confirms before the new form opens; declining leaves this form as it is.
        if (!DialogHelper.ShowQuestion(ConfirmStrings.DoYouWantToCreateNewInvoice, GeneralStringConstants.Question))
        {
            return;
        }

        // The replacement form is created with id 0 in new, editable mode, and `ShowAndClose` is
        // given this form.
        FormFactory.ShowAndClose(FormFactory.CreatePurchaseReturnInvoiceForm(0, true, false), this);
    }

    private void OpenEditInvoiceForm()
    {
        // A missing or non-positive id stops here with an error, before the confirmation is asked.
        if (!_invoiceId.HasValue || _invoiceId <= 0)
        {
            DialogHelper.ShowError(MessageStrings.InvoiceIdIsNotDefinedForEditProcedure, GeneralStringConstants.Error);
            return;
        }

        if (!DialogHelper.ShowQuestion(ConfirmStrings.DoYouWantToEditInvoice, GeneralStringConstants.Question))
        {
            return;
        }

        // The same invoice is reopened in edit mode, not new and not read-only, through
        // `ShowAndClose`.
        FormFactory.ShowAndClose(FormFactory.CreatePurchaseReturnInvoiceForm(_invoiceId.Value, false, false), this);
    }

    private void ShowPersonProfile()
    {
        // The button is disabled while the profile window is created. Because `Show` is modeless,
        // it is enabled again immediately afterwards.
        baseSubToolbar.BtnProfileView.Enabled = false;
        // Without a positive person id no profile can be opened, so an error message is shown
        // instead.
        if (objInvoiceToSave.PersonFloatAccountId > 0)
        {
            var frmProfile = new FrmPersonProfileReport(_dbContextFactory, objInvoiceToSave.PersonFloatAccountId);
            frmProfile.Show();
        }
        else
        {
            CustomMessageBox.Show(MessageStrings.TheProcessCannotBeContinuedWithoutSelectingAPersonCode, GeneralStringConstants.Error);
        }

        baseSubToolbar.BtnProfileView.Enabled = true;
    }
}
