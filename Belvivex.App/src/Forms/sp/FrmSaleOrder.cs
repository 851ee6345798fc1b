/*
 * Edits one sale order. The constructor stores the services and mode flags, binds a BindingList of
 * OrderDetailViewModel rows to the grid through a BindingSource, and hands OnFormLoaded to
 * RunWithHiddenLoading. Loading builds the grid and the permission state. It then either numbers a
 * fresh order through the sale order service, or copies a stored order into the order field and
 * turns its details into rows. Edits and product picks change the rows, and UpdateFooterTotals
 * sums them back into the order and the footer boxes. Cash and card payment run only after
 * SaveOrderData succeeds.
 */
using System.ComponentModel;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.sp.OrderPaymentMaturity;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services.prd;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Cache;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Services.ops;
using Belvivex.App.Constants;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleOrder : BaseForm
{

    /// <summary>
    /// Takes the order id, which may be null for a new order, plus the services the form calls.
    /// isNew and isReadOnly later pick one of three control setups in SetupFormControls. The
    /// constructor only prepares state; all database and service work happens in OnFormLoaded.
    /// </summary>
    public FrmSaleOrder(
    long? orderId,
    IDbContextFactory<DBContext> dbContextFactory,
    IUnitService measureUnitService,
    ISaleOrderService saleOrderService,
    IReportService reportService,
    ICustomFieldsService customFieldsService,
    bool isNew = false,
    bool isReadOnly = false)
    {
        // Both control-building calls run before anything else, so every control field is in place
        // before the load task or the binding below reads it.
        InitializeComponent();
        CreateCodeOnlyControls();

        _dbContextFactory = dbContextFactory;
        _measureUnitService = measureUnitService;
        _saleOrderService = saleOrderService;
        _reportService = reportService;
        _customFieldsService = customFieldsService;
        _isNew = isNew;
        _isReadOnly = isReadOnly;
        _orderId = orderId;

        // مقداردهی مدل و ViewModel
        order = new Orders
        {
            OrderDetails = new List<OrderDetails>()
        };

        // This list is created once and the field is readonly, so the BindingSource and the grid
        // stay bound to the same instance. Other methods clear and refill it rather than replace
        // it.
        OrderDetailViewModels = [];
        bindingSourceDetails.DataSource = OrderDetailViewModels;

        // The window title only reflects isNew; a read-only form gets the edit title.
        this.Text = _isNew ? "صدور فاکتور جدید" : "ویرایش فاکتور";

        // A constructor cannot await, so the async load is handed to RunWithHiddenLoading together
        // with a status message instead of being awaited here.
        this.RunWithHiddenLoading(OnFormLoaded, "بارگذاری فاکتور...");
    }

    /// <summary>
    /// Sits between the grid and OrderDetailViewModels. ConfigureDataGridView assigns it as the
    /// grid's DataSource once the columns exist.
    /// </summary>
    private readonly BindingSource bindingSourceDetails = new();

    #region Constructor Parameters
    /// <summary>
    /// The one order instance for the form's lifetime. Because the field is readonly, a loaded
    /// order is copied into it by RemoveInvalidOrderDetails instead of replacing it, and the
    /// totals, save and payment code all read this instance.
    /// </summary>
    private readonly Orders order;
    /// <summary>
    /// The grid rows. UpdateFooterTotals and CalculateOrderFooter derive the order totals from this
    /// list, not from order.OrderDetails.
    /// </summary>
    private readonly BindingList<OrderDetailViewModel> OrderDetailViewModels;
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private readonly ISaleOrderService _saleOrderService;
    private readonly IUnitService _measureUnitService;
    private readonly IReportService _reportService;
    private readonly bool _isNew;
    private readonly bool _isReadOnly;
    /// <summary>
    /// Null when the form opens a new order. ReloadForm refuses to reload when it is missing or not
    /// positive.
    /// </summary>
    private readonly long? _orderId;
    /// <summary>
    /// Customer account chosen on this form; 0 means none was picked here.
    /// UpdateOrderPropertiesFromControls copies it into the order only when it is positive, and
    /// AccountStatement falls back to the order's own value when it is 0.
    /// </summary>
    private long PersonFloatAccountId = 0;
    /// <summary>
    /// Starts at 1. The stock queries also fall back to warehouse 1 whenever this is not positive.
    /// </summary>
    private long WarehouseId = 1;

    /// <summary>
    /// Set to true by Dgv_CellClick when the discount percent column is clicked by a user allowed
    /// to edit it.
    /// </summary>
    private bool userChangedPercent = false;
    /// <summary>
    /// Starts false and decides whether CmbIssuerAndReceiver is enabled in
    /// SetDefaultIssuerAndReceiver.
    /// </summary>
    private bool isBranchSelectable = false;
    /// <summary>
    /// Created lazily by the ??= in PrepareNewOrder, so repeated calls reuse the first instance on
    /// the same grid.
    /// </summary>
    private DataGridViewPercentAdder percentAdder;
    private readonly ICustomFieldsService _customFieldsService;
    #endregion

    #region Controls
    private IContainer components;
    private BaseToolbar ToolBarOrder;
    private Button BtnAddRow;
    private Button BtnDeliveryCompletePreview;
    private Button BtnFindProduct;
    private CustomTabControl TabMain;
    private TabPage TabPageProducts;
    private TabPage TabPageDetails;
    private TextBox TxtProductSearch;
    private Button BtnSelectPerson;
    private DataGridViewTotals DgvProductsServices;
    private Button BtnAddCategory;
    private Button BtnPreviewNumbers;
    private MaskedTextBox TxtDate;
    private TextBox TxtPersonSearch;
    private TextBox TxtYear;
    private Label LblProductSearch;
    private Label LblPerson;
    private Label LblDocNo;
    private Label LblDate;
    private TextBox TxtDescription;
    private TextBox TxtDocNo;
    private Label LblDescription;
    /// <summary>
    /// Holds the saved order id as text. SaveOrderData and the payment handlers write it, and
    /// StartSaleInvoice and SaveMainOrder read it back through AsLong to decide whether the order
    /// already exists.
    /// </summary>
    private TextBox hiddenLockId;
    private Label LblOrderId;
    private TextBox TxtPriceAmount;
    private TextBox TxtNetAmount;
    private TextBox TxtTaxAmount;
    private Label LblPriceAmount;
    private TextBox TxtTotalAmount;
    private Label LblNetAmount;
    private TextBox TxtPercentAmount;
    private Label LblTaxAmount;
    private TextBox TxtOrderId;
    private Label LblTotalAmount;
    private Label LblPercentAmount;
    private Label LblYear;
    private Button BtnRefreshStockGoods;
    private ContextMenuStrip CtxMainGridOptions;
    private ToolStripMenuItem MnuSelectProduct;
    private Label LblWarehouse;
    private Label LblStockGoods;
    private Label LblCategory;
    private Label LblCustomFields;
    private TableLayoutPanel TlpCustomFields;
    private Panel PnlCustomField1;
    private TextBox TxtCustomField1;
    private Button BtnCustomField1;
    private Panel PnlCustomField2;
    private TextBox TxtCustomField2;
    private Button BtnCustomField2;
    private Panel PnlCustomField3;
    private TextBox TxtCustomField3;
    private Button BtnCustomField3;
    private Button BtnDeleteRow;
    private Button BtnSetDefault;
    private Button BtnClear;
    #endregion

    #region Actions

    /// <summary>
    /// The order of the steps matters. Warehouses, permissions and grid columns come first, because
    /// PrepareNewOrder reads the warehouse combo and the row setup needs the columns. The year text
    /// and custom fields follow, then the order itself is prepared or loaded. Event handlers are
    /// attached only in the final SetupFormControls call, so no toolbar or grid handler runs during
    /// loading.
    /// </summary>
    private async Task OnFormLoaded()
    {
        await LoadFormComponents();
        ConfigureDataGridView();
        await LoadYearData();
        ApplyCustomFields();

        if (_isNew)
        {
            await PrepareNewOrder();
        }
        else
        {
            // An edit form without an id has nothing to load. It closes before SetupFormControls,
            // so its handlers are never attached.
            if (_orderId is null)
            {
                CloseForm();
                return;
            }

            // The id is placed on the shared order before loading. LoadOrderData then overwrites
            // it with the stored Id through the property copy.
            order.Id = _orderId.Value;
            await LoadOrderData();
        }

        SetupFormControls();
    }

    /// <summary>
    /// Handles Enter in the customer box. The typed text is only checked for being non-blank;
    /// SelectPerson opens the picker without passing it on.
    /// </summary>
    private async Task FetchCustomer()
    {
        string query = TxtPersonSearch.Text.Trim();
        // Blank or whitespace-only input stops here with a warning and selects the box text, so
        // the user can retype at once.
        if (string.IsNullOrWhiteSpace(query))
        {
            ShowWarning("لطفاً نام یا عبارتی برای جستجو وارد کنید.");
            TxtPersonSearch.Focus();
            TxtPersonSearch.SelectAll();
            return;
        }
        // A cancelled pick on an order not saved yet starts it afresh: new document number and date,
        // and warehouse and button states reset. A saved order keeps its id and number.
        var (IsSuccess, PersonId) = await SelectPerson();
        if (IsSuccess)
        {
            // Only the picked account id is kept; the order itself receives it later through
            // UpdateOrderPropertiesFromControls.
            PersonFloatAccountId = PersonId;
        }
        else
        {
            TxtPersonSearch.SelectAll();
            if (order.Id == 0)
                await PrepareNewOrder();
        }
    }
    /// <summary>
    /// Button version of the customer pick. Unlike FetchCustomer, it needs no typed text, and a
    /// cancelled pick changes nothing. RunSafe receives the error message text for failures inside
    /// the picker.
    /// </summary>
    private void OpenCustomerSelectionForm(object? sender, EventArgs e) => EventHandlerExtensions.RunSafe(async () =>
    {
        var (IsSuccess, PersonId) = await SelectPerson();
        if (IsSuccess)
        {
            PersonFloatAccountId = PersonId;
            ShowSuccess($"شخص ذخیره شد");

        }
    }, "خطا در انتخاب شخص");

    /// <summary>
    /// Only Qviw_Stocks items update WarehouseId. Any other selection leaves the previous warehouse
    /// in force for the stock queries.
    /// </summary>
    private void CmbWarehouse_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (CmbWarehouse.SelectedItem is Qviw_Stocks selected)
        {
            WarehouseId = selected.WarehouseId;

        }
    }

    private void NewOrder(object? sender, EventArgs e) => CreateNewOrderWithConfirm();
    private void EditOrder(object? sender, EventArgs e) => OpenEditForm();

    /// <summary>
    /// Copies a loaded order into the form's order field. The parameter shadows the field, so reads
    /// come from the argument and writes go to this.order. An argument that is null or has an Id of
    /// 0 or less throws before anything is copied.
    /// </summary>
    private void RemoveInvalidOrderDetails(Orders order)
    {
        if (order == null || order.Id <= 0)
            throw new InvalidOperationException("خطا در بارگذاری فاکتور");

        // Only writable properties whose type is a value type, a string or a nullable value type
        // are copied. For example, Id, DocNo and DocDate are carried over, but a reference
        // property such as PersonFloatAccount (an AccountFloat) is not. Details are handled
        // separately below.
        var regularProperties = typeof(Orders)
            .GetProperties()
            .Where(prop => prop.CanWrite &&
                      (prop.PropertyType.IsValueType ||
                       prop.PropertyType == typeof(string) ||
                       prop.PropertyType.IsNullableValueType()));

        foreach (var prop in regularProperties)
        {
            var value = prop.GetValue(order);
            prop.SetValue(this.order, value);
        }

        // The target collection is emptied first, so a second load cannot leave rows from an
        // earlier order behind.
        this.order.OrderDetails.Clear();
        foreach (var detail in order.OrderDetails)
        {
            this.order.OrderDetails.Add(detail);
        }
    }

    /// <summary>
    /// Opens the account statement for the customer, passing the Code of the current grid row. With
    /// no current row, a blank view model supplies the code. The form becomes an MDI child of this
    /// form's parent.
    /// </summary>
    private void AccountStatement(object? sender, EventArgs e)
    {
        var selectedRow = DgvProductsServices.CurrentRow?.DataBoundItem as OrderDetailViewModel ?? new ViewModels.Sp.OrderDetailViewModel();
        // The customer picked on the form, else the one stored on the order.
        long accountId = PersonFloatAccountId > 0 ? PersonFloatAccountId : order.PersonFloatAccountId;
        FrmAccountStatement frmAccountStatement = new(accountId, selectedRow.Code);
        frmAccountStatement.Show();
        frmAccountStatement.MdiParent = this.MdiParent;
    }

    /// <summary>
    /// Opens the stock report for the warehouse currently held in WarehouseId. Any exception is
    /// shown and logged by LogActionError instead of being raised.
    /// </summary>
    private void OpenStockDetailsForm(object sender, EventArgs e) => LogActionError(() =>
    {
        FrmStocks frmStocks = new(WarehouseId);
        frmStocks.Show();
        frmStocks.MdiParent = this.MdiParent;
    }, "خطا در باز کردن گزارش موجودی انبار");

    /// <summary>
    /// async void adapter so the Task-returning AddNewRow can serve as a Click handler.
    /// </summary>
    private async void AddNewRow(object? sender, EventArgs e) => await AddNewRow();

    /// <summary>
    /// async void adapter so the Task-returning DeleteRow can be used as an event handler.
    /// </summary>
    private async void DeleteRow(object? sender, EventArgs e) => await DeleteRow();

    /// <summary>
    /// Wraps the product picker so that a failure while it opens is shown and logged instead of
    /// escaping the click.
    /// </summary>
    private void PickProductWithDialog(object? sender, EventArgs e) => LogActionError(() =>
    {
        PickProductFromModule();
    }, "خطا در انتخاب کالا با دیالوگ");

    /// <summary>
    /// Empties both the order's detail collection and the grid rows, then recalculates the footer,
    /// which drops every total to 0.
    /// </summary>
    private void ClearDetails(object? sender, EventArgs e)
    {
        order.OrderDetails.Clear();
        OrderDetailViewModels.Clear();
        UpdateFooterTotals();
    }

    #endregion

    #region Methods
    /// <summary>
    /// Hands the three panel, button and text box triples to CustomFieldsCache, in field order 1 to
    /// 3, to apply the custom field setup to this form.
    /// </summary>
    private void ApplyCustomFields()
    {
        CustomFieldsCache.ApplyCustomFields(
            this,
            PnlCustomField1,
            BtnCustomField1,
            TxtCustomField1,
            PnlCustomField2,
            BtnCustomField2,
            TxtCustomField2,
            PnlCustomField3,
            BtnCustomField3,
            TxtCustomField3);
    }

    /// <summary>
    /// Warehouses load before ApplyPermissions and the new-order defaults. UpdateFooterTotals then
    /// fills the footer boxes from the still-empty row list, so they start at 0.
    /// </summary>
    private async Task LoadFormComponents()
    {
        await LoadWarehouseList();
        ApplyPermissions();
        PopulateControlsForNewOrder();
        UpdateFooterTotals();
    }

    /// <summary>
    /// Handlers are added with +=, so running this twice would fire each handler twice.
    /// OnFormLoaded calls it once, after loading. Read-only wins over new when both flags are set.
    /// </summary>
    private void SetupFormControls()
    {
        SetupEventHandlers();

        if (_isReadOnly)
        {
            SetControlsForReadOnly();
        }
        else if (_isNew)
        {
            SetControlsForNew();
        }
        else
        {
            SetControlsForExisting();
        }
    }

    /// <summary>
    /// Read-only setup. The footer amount boxes are locked first in every case. The branches then
    /// depend on _isNew: a new read-only form disables every action that needs a saved order and
    /// empties the rows, while an existing read-only form locks the controls but keeps viewing,
    /// printing and export available.
    /// </summary>
    private void SetControlsForReadOnly()
    {
        TxtOrderId.ReadOnly = true;
        TxtPercentAmount.ReadOnly = true;
        TxtTotalAmount.ReadOnly = true;
        TxtTaxAmount.ReadOnly = true;
        TxtNetAmount.ReadOnly = true;
        TxtPriceAmount.ReadOnly = true;

        if (_isNew)
        {
            ToolBarOrder.BtnDelete.Enabled = false;
            ToolBarOrder.BtnEdit.Enabled = false;
            ToolBarOrder.BtnPaymentMaturityCalculate.Enabled = false;
            ToolBarOrder.BtnInvoiceSettlement.Enabled = false;
            ToolBarOrder.BtnQuickPrint.Enabled = false;
            ToolBarOrder.BtnPrintWithTemplate.Enabled = false;
            ToolBarOrder.BtnToPDF.Enabled = false;
            ToolBarOrder.BtnToExcel.Enabled = false;
            ToolBarOrder.BtnToInvoice.Enabled = false;

            // The column permissions are applied only after ConfigureDataGridView has built the
            // columns; with no columns there is nothing to change.
            if (DgvProductsServices != null && DgvProductsServices.Columns.Count > 0)
            {
                ApplyColumnsEditPermissions();
            }

            BtnClear.Enabled = false;
            BtnSetDefault.Enabled = false;
            // Clears only the grid rows and the footer; order.OrderDetails is left as it is.
            ClearOrderDetails();
        }
        else if (!_isReadOnly)
        {
            ToolBarOrder.BtnDelete.Enabled = false;
            ToolBarOrder.BtnEdit.Enabled = false;
            ToolBarOrder.BtnPaymentMaturityCalculate.Enabled = false;
            ToolBarOrder.BtnInvoiceSettlement.Enabled = false;
            ToolBarOrder.BtnQuickPrint.Enabled = false;
            ToolBarOrder.BtnPrintWithTemplate.Enabled = false;
            ToolBarOrder.BtnToPDF.Enabled = false;
            ToolBarOrder.BtnToExcel.Enabled = false;
            ToolBarOrder.BtnToInvoice.Enabled = false;

            if (DgvProductsServices != null && DgvProductsServices.Columns.Count > 0)
            {
                ApplyColumnsEditPermissions();
            }
        }
        else
        {
            // Locks the form's controls through the shared SetControlReadOnlyOrDisabled, then
            // removes editing from the six input columns of the grid one by one.
            this.SetControlReadOnlyOrDisabled();
            BtnClear.Enabled = false;
            BtnSetDefault.Enabled = false;

            if (DgvProductsServices != null)
            {
                foreach (DataGridViewColumn col in DgvProductsServices.Columns)
                {
                    var colName = col.Name;
                    if (colName == "colStockQuantity" ||
                        colName == "colQuantity" ||
                        colName == "colDiscountPercent" ||
                        colName == "colDiscount" ||
                        colName == "colVatPercent" ||
                        colName == "colDescription")
                    {
                        col.ReadOnly = true;
                    }
                }
            }

            // After the general lock, these toolbar buttons are enabled again so a stored order
            // can still be viewed, printed, exported or settled. Their visibility still follows
            // ConfigureControlsPermissions.
            ToolBarOrder.BtnAdd.Enabled = true;
            ToolBarOrder.BtnDelete.Enabled = true;
            ToolBarOrder.BtnEdit.Enabled = true;
            ToolBarOrder.BtnQuickPrint.Enabled = true;
            ToolBarOrder.BtnPrintWithTemplate.Enabled = true;
            ToolBarOrder.BtnPaymentMaturityCalculate.Enabled = true;
            ToolBarOrder.BtnInvoiceSettlement.Enabled = true;
            ToolBarOrder.BtnProfileView.Enabled = true;
            ToolBarOrder.BtnPersonWorkSheet.Enabled = true;
            ToolBarOrder.BtnToExcel.Enabled = true;
            ToolBarOrder.BtnToPDF.Enabled = true;
            ToolBarOrder.BtnExit.Enabled = true;
            // Starting an invoice is the one toolbar action that also needs its own permission
            // here.
            ToolBarOrder.BtnToInvoice.Enabled = Session.PermissionService.Check(Constants.PermissionKeys.StartSaleInvoice);

            // Hiding these buttons stops rows from being added or filled in read-only mode.
            BtnFindProduct.Visible = false;
            BtnAddRow.Visible = false;
            BtnDeliveryCompletePreview.Enabled = true;
        }
    }

    /// <summary>
    /// New-order setup. The document number is read-only because it comes from the service, and the
    /// footer boxes are computed. Delete, edit, maturity, settlement, print and export stay
    /// disabled until the order has been saved.
    /// </summary>
    private void SetControlsForNew()
    {
        TxtDocNo.ReadOnly = true;
        TxtPercentAmount.ReadOnly = true;
        TxtTotalAmount.ReadOnly = true;
        TxtTaxAmount.ReadOnly = true;
        TxtNetAmount.ReadOnly = true;
        TxtPriceAmount.ReadOnly = true;
        ToolBarOrder.BtnDelete.Enabled = false;
        ToolBarOrder.BtnEdit.Enabled = false;
        ToolBarOrder.BtnPaymentMaturityCalculate.Enabled = false;
        ToolBarOrder.BtnInvoiceSettlement.Enabled = false;
        ToolBarOrder.BtnQuickPrint.Enabled = false;
        ToolBarOrder.BtnPrintWithTemplate.Enabled = false;
        ToolBarOrder.BtnToPDF.Enabled = false;
        ToolBarOrder.BtnToExcel.Enabled = false;
        ToolBarOrder.BtnToInvoice.Enabled = false;

        if (DgvProductsServices != null && DgvProductsServices.Columns.Count > 0)
        {
            SetDataGridViewColumnsState();
        }
    }

    /// <summary>
    /// Event adapter for the Ctrl+F action; the work is in SelectProductWithCtrlF.
    /// </summary>
    private async void SelectExistingProductWithCtrlF(object? sender, EventArgs? e)
    {
        await SelectProductWithCtrlF();
    }

    /// <summary>
    /// Visibility follows permissions only. The mode methods later change Enabled, so a button
    /// hidden here stays hidden even when a mode enables it.
    /// </summary>
    private void ConfigureControlsPermissions()
    {
        ToolBarOrder.BtnAdd.Visible = Session.PermissionService.Check(Constants.PermissionKeys.NewSaleOrder);
        ToolBarOrder.BtnDelete.Visible = Session.PermissionService.Check(Constants.PermissionKeys.DeleteSaleOrder);
        ToolBarOrder.BtnView.Visible = Session.PermissionService.Check(Constants.PermissionKeys.ViewSaleOrder);
        ToolBarOrder.BtnEdit.Visible = Session.PermissionService.Check(Constants.PermissionKeys.EditSaleOrder);
        ToolBarOrder.BtnToExcel.Visible = Session.PermissionService.Check(Constants.PermissionKeys.ExcelSaleOrder);
        ToolBarOrder.BtnToPDF.Visible = Session.PermissionService.Check(Constants.PermissionKeys.PdfSaleOrder);
        ToolBarOrder.BtnProfileView.Visible = Session.PermissionService.Check(Constants.PermissionKeys.CalcOrderProfit);
        ToolBarOrder.BtnPersonWorkSheet.Visible = Session.PermissionService.Check(Constants.PermissionKeys.SeePersonWorkSheet);
        ToolBarOrder.BtnPaymentMaturityCalculate.Visible = Session.PermissionService.Check(Constants.PermissionKeys.CalcPaymentMaturity);
        ToolBarOrder.BtnToInvoice.Visible = Session.PermissionService.Check(Constants.PermissionKeys.StartSaleInvoice);
    }

    /// <summary>
    /// Grid edit rights for a form that is not read-only. The price permission sets
    /// colStockQuantity, and the discount permission sets both discount columns. For example, a
    /// user with the price permission but not the discount one can edit colStockQuantity, while
    /// colDiscount and colDiscountPercent stay read-only. Missing columns are skipped.
    /// </summary>
    private void SetDataGridViewColumnsState()
    {
        if (DgvProductsServices == null || DgvProductsServices.Columns.Count == 0)
            return;

        if (_isReadOnly) return;

        bool allowPriceEdit = Session.PermissionService.Check(Constants.PermissionKeys.EditSaleOrderProductPrice);
        bool allowDiscountEdit = Session.PermissionService.Check(Constants.PermissionKeys.EditSaleOrderProductDiscount);

        if (DgvProductsServices.Columns.Contains("colStockQuantity"))
            DgvProductsServices.Columns["colStockQuantity"]!.ReadOnly = !allowPriceEdit;

        if (DgvProductsServices.Columns.Contains("colDiscount"))
            DgvProductsServices.Columns["colDiscount"]!.ReadOnly = !allowDiscountEdit;

        if (DgvProductsServices.Columns.Contains("colDiscountPercent"))
            DgvProductsServices.Columns["colDiscountPercent"]!.ReadOnly = !allowDiscountEdit;
    }

    /// <summary>
    /// Builds the product grid in code. The columns to sum are named before the columns exist, and
    /// automatic column generation is off, so only the thirteen columns below are shown. No blank
    /// new-row line is offered, so rows come only from AddNewRow.
    /// </summary>
    private void ConfigureDataGridView()
    {
        DgvProductsServices.ShowTotals = true;
        // These are column names, not property names, so they must match the Name values given
        // below.
        DgvProductsServices.ColumnsToSum.AddRange(new[] { "colPrice", "colDiscount", "colAmountWithoutVat", "colVat", "colAmountWithVat" });

        DgvProductsServices.Columns.Clear();
        DgvProductsServices.AutoGenerateColumns = false;
        DgvProductsServices.AllowUserToAddRows = false;
        DgvProductsServices.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

        DgvProductsServices.Columns.AddRange([
            new DataGridViewTextBoxColumn
            {
                Name = "colRow",
                HeaderText ="ردیف",
                DataPropertyName ="colRow",
                Width = 45,
                ReadOnly =true,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colCode",
                HeaderText ="کد کالا",
                DataPropertyName ="colCode",
                Width = 130,
                ReadOnly =true,
            },
            new DataGridViewButtonColumn
            {
                Name = "colProductName",
                HeaderText ="نام کالا / خدمات",
                DataPropertyName ="colProductName",
                Width = 110,
                FlatStyle = FlatStyle.Flat,
                UseColumnTextForButtonValue = false,
                ReadOnly =true,
                DefaultCellStyle = new DataGridViewCellStyle{Alignment = DataGridViewContentAlignment.MiddleLeft}
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colStockQuantity",
                HeaderText ="موجودی",
                DataPropertyName ="colStockQuantity",
                Width = 90,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colQuantity",
                HeaderText ="تعداد",
                DataPropertyName ="colQuantity",
                Width = 50,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colPrice",
                HeaderText ="قیمت واحد",
                DataPropertyName ="colPrice",
                Width = 100,
                ReadOnly =true,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colDiscountPercent",
                HeaderText ="تخفیف ٪",
                DataPropertyName ="colDiscountPercent",
                Width = 70,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colDiscount",
                HeaderText ="تخفیف",
                DataPropertyName ="colDiscount",
                Width = 90,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colAmountWithoutVat",
                HeaderText ="مبلغ بدون ارزش افزوده",
                DataPropertyName ="colAmountWithoutVat",
                Width = 100,
                ReadOnly =true,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colVatPercent",
                HeaderText ="مالیات/سود ٪",
                DataPropertyName ="colVatPercent",
                Width = 70,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colVat",
                HeaderText ="مبلغ مالیات/سود",
                DataPropertyName ="colVat",
                Width = 90,
                ReadOnly =true,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colAmountWithVat",
                HeaderText ="مبلغ با ارزش افزوده",
                DataPropertyName ="colAmountWithVat",
                Width = 100,
                ReadOnly =true,
            },
            new DataGridViewTextBoxColumn
            {
                Name = "colDescription",
                HeaderText ="یادداشت",
                DataPropertyName ="colDescription",
                Width = 150,
            }
        ]);
        // Each column binds the OrderDetailViewModel property its name gives after "col" (colQuantity: Quantity).
        foreach (DataGridViewColumn column in DgvProductsServices.Columns)
            column.DataPropertyName = column.DataPropertyName.Substring(3);

        // The DataSource is set only after the data property names have been trimmed, so each
        // column binds to a real OrderDetailViewModel property.
        DgvProductsServices.DataSource = bindingSourceDetails;

        // Three-digit grouping is applied to the numeric columns listed here, read-only ones
        // included.
        var editableColumns = new[] { "colQuantity", "colStockQuantity", "colPrice", "colDiscount", "colAmountWithoutVat", "colVat", "colAmountWithVat", "colDiscountPercent", "colVatPercent" };
        
        DataGridViewThreeDigitFormatter.EnableThreeDigitGrouping(DgvProductsServices, editableColumns);

        DgvProductsServices.Columns["colQuantity"]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        DgvProductsServices.Columns["colDiscountPercent"]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        DgvProductsServices.Columns["colVatPercent"]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

        // Alternating row colours follow the form's current theme.
        ThemeManager.SetupAlternatingRows(DgvProductsServices, CurrentTheme);

        // Cell edits go to OnCellValueChanged. It is attached after the binding, so building the
        // rows does not trigger it.
        DgvProductsServices.CellValueChanged += OnCellValueChanged;

        // An empty DataError handler stops the grid from showing its default error dialog; a cell
        // value that fails to convert is not reported.
        DgvProductsServices.DataError += (sender, e) => { };
        DgvProductsServices.UserDeletingRow += Dgv_UserDeletingRow;
        DgvProductsServices.MouseDown += Dgv_MouseDown;
        DgvProductsServices.CellClick += Dgv_CellClick;

        DgvProductsServices.SelectionChanged += DgvProductsServices_SelectionChanged;
        DgvProductsServices.DataBindingComplete += Dgv_DataBindingComplete;
        DgvProductsServices.KeyDown += Dgv_KeyDown;
    }

    /// <summary>
    /// Each change of the current row refreshes that row's stock figure from the database.
    /// </summary>
    private void DgvProductsServices_SelectionChanged(object? sender, EventArgs e)
    {
        UpdateStockQuantityForSelectedProduct();
    }

    /// <summary>
    /// Resets the form to an unsaved order. The id becomes 0 and is shown as "---", and the number
    /// and date come from the service. Rows already in the grid are kept. The default fiscal year
    /// replaces the year that PopulateYearList or LoadYearData set earlier. OnFormLoaded calls this
    /// for new forms, and FetchCustomer calls it when a pick is cancelled on an order with Id 0.
    /// </summary>
    private async Task PrepareNewOrder()
    {
        CheckPermissionsAndSetControls();

        var model = await _saleOrderService.PrepareForNewOrder();

        order.Id = 0;
        TxtOrderId.Text = "---";

        if (Session.Current.DefaultFiscalYear != null)
        {
            TxtYear.Text = Session.Current.DefaultFiscalYear.Name;
        }

        TxtDocNo.Text = model.DocNo;
        TxtDate.Text = model.DocDate;

        // Demo mode fills in a placeholder customer name and clears the account id. It leaves the
        // warehouse untouched.
        if (Session.Current.IsDemoMode)
        {
            PersonFloatAccountId = 0;
            TxtPersonSearch.Text = "مشتری موقت";
        }
        else
        {
            // Outside demo mode, the warehouse combo's current item becomes the warehouse of the
            // order. LoadWarehouseList has already filled the combo by this point.
            if (CmbWarehouse.SelectedItem is Qviw_Stocks defaultStock)
            {
                WarehouseId = defaultStock.WarehouseId;
                CmbWarehouse.SelectedValue = defaultStock.WarehouseId;
            }
        }

        BtnClear.Enabled = false;
        BtnSetDefault.Enabled = true;
        BtnPreviewNumbers.Enabled = true;

        percentAdder ??= new DataGridViewPercentAdder(DgvProductsServices);

        // فعال کردن فرم
        this.Enabled = true;
    }

    /// <summary>
    /// Appends an empty row. Quantity and price are 0, so every amount stays 0 until a product is
    /// picked into it. Discount and VAT percents come from the default settings. Nothing is
    /// awaited, so the row and the footer are updated before the call returns. Drawing is resumed
    /// in finally even when adding fails.
    /// </summary>
    private async Task AddNewRow()
    {
        try
        {
            this.SuspendDrawing();

            // ایجاد ViewModel جدید
            var newViewModel = new OrderDetailViewModel
            {
                OrderId = order.Id,
                Quantity = 0,
                Price = 0,
                DiscountPercent = GetDefaultDiscountPercent(),
                Discount = 0,
                VatPercent = GetDefaultVatPercent(),
                Vat = 0,
                StockQuantity = 0,
                AmountWithoutVat = 0,
                AmountWithVat = 0
            };

            OrderDetailViewModels.Add(newViewModel);
            // Renumbers every row, so the Row values always run 1..n in list order.
            UpdateRowNumbers();
            UpdateFooterTotals();
        }
        finally
        {
            this.ResumeDrawing();
        }
    }

    /// <summary>
    /// Deletes by sending Ctrl+Delete to the grid instead of removing the row directly. The grid is
    /// focused first because SendKeys delivers keys to the focused control. The actual removal is
    /// left to the grid's own key and deleting-row handlers.
    /// </summary>
    private async Task DeleteRow()
    {
        DgvProductsServices.Focus();
        SendKeys.Send("^{DELETE}");
        await Task.CompletedTask;
    }

    /// <summary>
    /// Parent values are set first. ConfigureWebIntegration then writes the same values when the
    /// web integration permission is missing.
    /// </summary>
    private void ApplyPermissions()
    {
        ConfigureParentProperties();
        ConfigureCurrencyPermissions();
        ConfigureWebIntegration();
        ConfigureControlsPermissions();
    }

    /// <summary>
    /// Marks the order's parent as "ORDER" with ParentId -1.
    /// </summary>
    private void ConfigureParentProperties()
    {
        order.ParentType = "ORDER";
        order.ParentId = -1;
    }

    /// <summary>
    /// The foreign currency box is checked from the application setting, and only users with the
    /// default currency edit permission may change it.
    /// </summary>
    private void ConfigureCurrencyPermissions()
    {
        bool hasEditPermission = Session.PermissionService.Check(Constants.PermissionKeys.EditDefaultCurrency);

        ChkIsForeignCurrency.Enabled = hasEditPermission;

        if (ChkIsForeignCurrency.Checked != AppSettingsHolder.CurrentSettings.IsForeignCurrency)
        {
            ChkIsForeignCurrency.Checked = AppSettingsHolder.CurrentSettings.IsForeignCurrency;
        }
    }

    /// <summary>
    /// Without the web integration permission, the parent is reset to "ORDER" / -1. With it,
    /// nothing changes here and the values from ConfigureParentProperties remain.
    /// </summary>
    private void ConfigureWebIntegration()
    {
        if (!Session.PermissionService.Check(Constants.PermissionKeys.IntegrationWithWebSite))
        {
            order.ParentType = "ORDER";
            order.ParentId = -1;
        }
    }

    private void PopulateControlsForNewOrder()
    {
        SetDefaultIssuerAndReceiver();
        PopulateYearList();
    }

    /// <summary>
    /// Selects the session's issuer and receiver, when there is one, then enables the combo only
    /// when isBranchSelectable is true.
    /// </summary>
    private void SetDefaultIssuerAndReceiver()
    {
        if (Session.Current.IssuerAndReceiver != null)
        {
            CmbIssuerAndReceiver.SelectedValue = Session.Current.IssuerAndReceiver.Id;
        }

        CmbIssuerAndReceiver.Enabled = isBranchSelectable;
    }

    /// <summary>
    /// Shows the session's current fiscal year name. For new orders, PrepareNewOrder later replaces
    /// it with the default fiscal year when that is set.
    /// </summary>
    private void PopulateYearList()
    {
        if (Session.Current.FiscalYear != null)
        {
            TxtYear.Text = Session.Current.FiscalYear.Name;
        }
    }

    /// <summary>
    /// Awaits the service's year loading, then refills TxtYear from the session's fiscal year as
    /// PopulateYearList does.
    /// </summary>
    private async Task LoadYearData()
    {
        var (fiscalYear, dataYear) = await _saleOrderService.LoadYearData();

        if (Session.Current.FiscalYear != null)
        {
            TxtYear.Text = Session.Current.FiscalYear.Name;
        }
    }

    /// <summary>
    /// Attaches every toolbar, text box and button handler. The profit view and exit use inline
    /// lambdas, and the account statement handler serves both BtnView and BtnPersonWorkSheet.
    /// </summary>
    private void SetupEventHandlers()
    {
        ToolBarOrder.BtnAdd.Click += NewOrder;
        ToolBarOrder.BtnDelete.Click += DeleteOrder;
        ToolBarOrder.BtnEdit.Click += EditOrder;

        ToolBarOrder.BtnPrintWithTemplate.Click += PrintOrder;
        ToolBarOrder.BtnQuickPrint.Click += QuickPrint;
        ToolBarOrder.BtnToPDF.Click += ShowInPDF;
        ToolBarOrder.BtnToExcel.Click += ExportToExcel;
        ToolBarOrder.BtnToInvoice.Click += StartSaleInvoice;

        ToolBarOrder.BtnView.Click += AccountStatement;
        ToolBarOrder.BtnProfileView.Click += async (_, _) => await SaleProfit();
        ToolBarOrder.BtnPersonWorkSheet.Click += AccountStatement;

        ToolBarOrder.BtnPaymentMaturityCalculate.Click += PaymentMaturityCalculator;
        ToolBarOrder.BtnInvoiceSettlement.Click += SaleFactorSettlement;

        ToolBarOrder.BtnExit.Click += (_, _) => CloseForm();
        TxtPersonSearch.KeyDown += TxtPersonSearch_KeyDown;
        TxtProductSearch.KeyDown += TxtProductSearch_KeyDown;

        BtnSelectPerson.Click += OpenCustomerSelectionForm;
        BtnClear.Click += ClearDetails;
        BtnSetDefault.Click += DefaultSaleOrder;
        BtnAddRow.Click += AddNewRow;

        BtnFindProduct.Click += PickProductWithDialog;

        BtnPreviewNumbers.Click += BtnPreviewNumbers_Click;
        BtnAddCategory.Click += BtnAddCategory_Click;
        BtnDeliveryCompletePreview.Click += BtnDeliveryCompletePreview_Click;
        BtnRefreshStockGoods.Click += BtnRefreshStockGoods_Click;
    }

    /// <summary>
    /// Fetches a fresh number and date from the service without saving. The preview button and the
    /// invoice button are then disabled, and PrepareNewOrder enables preview again.
    /// </summary>
    private async void BtnPreviewNumbers_Click(object? sender, EventArgs e)
    {
        await RunSafeAsync(async () =>
        {
            // اطمینان از به‌روزرسانی سرجمع قبل از پیش‌شماره
            RecalculateAllRows();

            var model = await _saleOrderService.PrepareForNewOrder();
            TxtDocNo.Text = model.DocNo;
            TxtDate.Text = model.DocDate;

            ToolBarOrder.BtnToInvoice.Enabled = false;
            BtnPreviewNumbers.Enabled = false;

            await Task.CompletedTask;
        }, "خطا در پیش شماره گذاری فاکتور", "در حال بارگذاری پیش شماره فاکتور لطفا منتظر بمانید");
    }

    /// <summary>
    /// Opens a modal form for a new product category; the result of the dialog is not used here.
    /// </summary>
    private async void BtnAddCategory_Click(object? sender, EventArgs e)
    {
        var frmCategory = new Forms.Prd.FrmProductCategory(new ProductCategories(), _dbContextFactory, isNew: true);

        _ = await FormFactory.OpenModalAsync(frmCategory, null);
    }

    /// <summary>
    /// Enter in the customer box starts the search-and-pick flow; other keys pass through.
    /// </summary>
    private async void TxtPersonSearch_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            await FetchCustomer();
        }
    }

    private async void BtnDeliveryCompletePreview_Click(object? sender, EventArgs e)
    {
        await RunSafeAsync(async () =>
        {
            await Task.CompletedTask;
        }, "خطا در بارگذاری زیر تحویل ها");
    }

    private async void BtnRefreshStockGoods_Click(object? sender, EventArgs e)
    {
        await RunSafeAsync(async () =>
        {
            await Task.CompletedTask;
        }, "خطا در بارگذاری زیر تحویل ها");
    }

    /// <summary>
    /// Normalises the date box. A parsable Persian date is rewritten with its weekday, an empty box
    /// gets today's Persian date, and text that does not parse is left as typed.
    /// </summary>
    private void UpdateDatePicker()
    {
        if (!string.IsNullOrWhiteSpace(TxtDate.Text))
        {
            DateTime gregorianDate;
            if (DateTimeHelper.TryParsePersianDateToGregorian(TxtDate.Text, out gregorianDate))
            {
                TxtDate.Text = gregorianDate.PersianDateStringWithDayOfWeek();
            }
        }
        else
        {
            TxtDate.Text = DateTime.Now.PersianDate();
        }
    }

    /// <summary>
    /// Copies control values into the order, guarding each source. A blank document number and an
    /// unparsable date keep the order's existing values. Description and the custom fields are
    /// always overwritten, even with empty text. The customer and the warehouse are copied only
    /// when positive.
    /// </summary>
    private void UpdateOrderPropertiesFromControls()
    {
        if (!string.IsNullOrWhiteSpace(TxtDocNo.Text))
        {
            order.DocNo = TxtDocNo.Text;
        }

        DateTime gregorianDate;
        if (DateTimeHelper.TryParsePersianDateToGregorian(TxtDate.Text, out gregorianDate))
        {
            order.DocDate = gregorianDate;
        }

        order.Description = TxtDescription.Text;
        order.CustomField1 = TxtCustomField1.Text;
        order.CustomField2 = TxtCustomField2.Text;
        order.CustomField3 = TxtCustomField3.Text;

        if (PersonFloatAccountId > 0)
        {
            order.PersonFloatAccountId = PersonFloatAccountId;
        }

        if (WarehouseId > 0)
        {
            order.WarehouseId = WarehouseId;
        }
    }

    /// <summary>
    /// Delete flow, in this order: reject an unsaved order, ask for confirmation, check permission,
    /// ask again when accounting references exist, and only then call the service.
    /// </summary>
    private async void DeleteOrder(object? sender, EventArgs e)
    {
        if (order.Id == 0)
        {
            ShowWarning("هیچ فاکتوری برای حذف وجود ندارد");
            TxtDocNo.Focus();
            return;
        }

        // This reads as (!ConfirmDelete(...)) == true, so it returns when the user does not
        // confirm.
        if (!ConfirmDelete("شمارش فاکتور " + TxtDocNo.Text + " حذف خواهد شد") == true)
        {
            return;
        }

        if (!Session.PermissionService.Check(Constants.PermissionKeys.DeleteSaleOrder))
        {
            DialogHelper.ShowError("شما مجوز حذف این فاکتور را ندارید");
            return;
        }

        bool userForceDelete = false;
        // A non-zero RefNo or any RefDocNo text counts as an existing accounting document. The
        // user's second answer is passed to DeleteOrder as the force flag, and a "no" stops the
        // delete.
        if (order.RefNo != 0 || !string.IsNullOrWhiteSpace(order.RefDocNo))
        {
            userForceDelete = ConfirmDelete("برای این فاکتور سند حسابداری ثبت شده است حذف کنید؟");
            if (userForceDelete == false)
            {
                return;
            }
        }

        var (IsSuccess, Message) = await _saleOrderService.DeleteOrder(order, userForceDelete);
        if (!IsSuccess)
        {
            TxtDocNo.Focus();
            ShowWarning(Message);
            return;
        }
        TxtDocNo.Focus();

        DialogHelper.ShowSuccess(Message);
        // After a successful delete, ReloadForm asks its own question and reopens the form for
        // _orderId.
        ReloadForm();
    }

    /// <summary>
    /// Asks before resetting the grid layout. The saved widths match the ones ConfigureDataGridView
    /// uses (for example colCode 130, colQuantity 50, colDescription 150). All eleven listed
    /// columns are made visible. colRow and colProductName are not included.
    /// </summary>
    private void DefaultSaleOrder(object? sender, EventArgs? e)
    {
        ShowQuestion("تنظیمات جدول بازگردانده شود؟", "بازگردانی تنظیمات جدول", async () =>
        {
            Constants.AppSettings settings = new();
            settings.DataGridViewSettings["colCode"] = new DataGridViewColumnSetting() { Width = 130, isVisible = true };
            settings.DataGridViewSettings["colStockQuantity"] = new DataGridViewColumnSetting() { Width = 90, isVisible = true };
            settings.DataGridViewSettings["colQuantity"] = new DataGridViewColumnSetting() { Width = 50, isVisible = true };
            settings.DataGridViewSettings["colPrice"] = new DataGridViewColumnSetting() { Width = 100, isVisible = true };
            settings.DataGridViewSettings["colDiscountPercent"] = new DataGridViewColumnSetting() { Width = 70, isVisible = true };
            settings.DataGridViewSettings["colDiscount"] = new DataGridViewColumnSetting() { Width = 90, isVisible = true };
            settings.DataGridViewSettings["colAmountWithoutVat"] = new DataGridViewColumnSetting() { Width = 100, isVisible = true };
            settings.DataGridViewSettings["colVatPercent"] = new DataGridViewColumnSetting() { Width = 70, isVisible = true };
            settings.DataGridViewSettings["colVat"] = new DataGridViewColumnSetting() { Width = 90, isVisible = true };
            settings.DataGridViewSettings["colAmountWithVat"] = new DataGridViewColumnSetting() { Width = 100, isVisible = true };
            settings.DataGridViewSettings["colDescription"] = new DataGridViewColumnSetting() { Width = 150, isVisible = true };
            await AppSettingsService.SaveAsync(settings);

            DialogHelper.ShowSuccess("تنظیمات جدول فروش فاکتر بازگردانی شد");
        });
    }

    /// <summary>
    /// Opens the person picker as a modal with no department filter and type and category 0. A pick
    /// that is not completed returns (false, 0); otherwise it returns the picked id.
    /// </summary>
    private async Task<(bool IsSuccess, long PersonId)> SelectPerson()
    {
        var departmentIds = new List<long>();
        var result = await FormFactory.OpenPickerModalAsync<long>(() => new FrmPersonSelection(router: null, personTypeId: 0, personCategoryId: 0, departmentIds: departmentIds), null);

        if (!result.Completed) { return (false, 0); }
        return (true, result.Entity);
    }

    /// <summary>
    /// Opens the maturity selector for the current order only when TotalAmount, the sum of row
    /// amounts before discount, is above 0. Otherwise the click does nothing. Failures while
    /// opening are logged and shown in a message box.
    /// </summary>
    private void PaymentMaturityCalculator(object? sender, EventArgs e)
    {
        try
        {
            if (order.TotalAmount > 0)
            {
                FrmOrderMaturitySelector frmOrderMaturitySelector = new(_dbContextFactory, _reportService, order.Id);
                frmOrderMaturitySelector.Show();
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "خطا در باز کردن فرم سررسید");
            CustomMessageBox.Show("خطا در بارگذاری لیست سررسیدها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Opens the product picker as a modal. On a completed pick with a result, it writes into an
    /// existing row.
    /// </summary>
    private void PickProductFromModule()
    {
        var result = FormFactory.OpenPickerModal<SpProductSelectionResult>(() => new FrmProductSelection(), null);
        
        if (result.Completed && result.Entity != null)
        {
            // The picked product fills the current row, or the first row when there is no current
            // row. It never adds a row, so with no row at all nothing is filled.
            DataGridViewRow? row = DgvProductsServices.CurrentRow ?? (DgvProductsServices.Rows.Count > 0 ? DgvProductsServices.Rows[0] : null);
            
            // Rows that are not bound to an OrderDetailViewModel are ignored.
            if (row?.DataBoundItem is OrderDetailViewModel viewModel)
            {
                AddSelectedProductToViewModel(result.Entity, viewModel);
            }
        }
    }

    /// <summary>
    /// Fills a row from the picker's result. ConvertedQuantity is quantity times conversion rate: 2
    /// units at a rate of 12 give 24. The row is then recalculated, refreshed by its own
    /// UpdateFromOrderDetails, and the footer totals are summed again.
    /// </summary>
    private void AddSelectedProductToViewModel(SpProductSelectionResult selection, OrderDetailViewModel viewModel)
    {
        viewModel.ProductId = selection.ProductId;
        viewModel.ProductName = selection.ProductTitle;
        viewModel.UnitId = selection.UnitId;
        viewModel.UnitName = selection.UnitTitle;
        viewModel.MainUnitId = selection.MainUnitId;
        viewModel.Quantity = selection.Quantity;
        viewModel.ConversionRate = selection.ConversionRate;
        viewModel.ConvertedQuantity = selection.Quantity * selection.ConversionRate;
        viewModel.Price = selection.UnitPrice;
        viewModel.Cost = selection.Cost;

        RecalculateViewModel(viewModel);
        viewModel.UpdateFromOrderDetails();
        UpdateFooterTotals();
    }

    /// <summary>
    /// Recalculates one row's amounts. With Quantity 3, Price 1000, DiscountPercent 10 and
    /// TaxPercent 9: Amount is 3000, the discount is 300, AmountWithoutVat is 2700, Vat is 243 and
    /// AmountWithVat is 2943.
    /// </summary>
    private void RecalculateViewModel(OrderDetailViewModel viewModel)
    {
        viewModel.Amount = (decimal)(viewModel.Quantity * viewModel.Price);

        // The discount amount is recomputed only for a percent above 0. For a null or zero
        // percent, DiscountAmount keeps whatever value it already had.
        if (viewModel.DiscountPercent.HasValue && viewModel.DiscountPercent > 0)
        {
            viewModel.DiscountAmount = viewModel.Amount * viewModel.DiscountPercent / 100;
            // The percent is rounded after the amount has been computed. A percent of 12.5 is
            // applied as 12.5, then shown as 13 because of AwayFromZero.
            viewModel.DiscountPercent = decimal.Round(viewModel.DiscountPercent.Value, 0, MidpointRounding.AwayFromZero);
        }

        viewModel.Discount = viewModel.DiscountAmount ?? 0;
        var amountWithoutVat = viewModel.Amount - viewModel.Discount;

        // A null TaxPercent counts as 0. VatPercent is then set from TaxPercent.
        decimal taxAmount = amountWithoutVat * (viewModel.TaxPercent ?? 0) / 100;
        viewModel.Vat = taxAmount;
        viewModel.VatPercent = viewModel.TaxPercent;
        viewModel.AmountWithoutVat = amountWithoutVat;
        // Only the gross amount is clamped at 0. For example, a 120 discount on a 100 amount
        // leaves AmountWithoutVat at -20 and AmountWithVat at 0.
        viewModel.AmountWithVat = Math.Max(amountWithoutVat + taxAmount, 0);
    }

    /// <summary>
    /// The default VAT rate applies only when the setting turns VAT on by default; otherwise new
    /// rows start at 0.
    /// </summary>
    private decimal GetDefaultVatPercent()
    {
        var settings = AppSettingsHolder.CurrentSettings;
        if (!settings.CalculateVatByDefault)
            return 0;

        return settings.DefaultVatRate;
    }

    /// <summary>
    /// After confirmation, opens a new-order form (id 0, new, editable) and closes this one.
    /// </summary>
    private void CreateNewOrderWithConfirm()
    {
        if (!DialogHelper.ShowQuestion("آیا می خواهید یک فاکتور جدید ایجاد کنید؟", "فاکتور فروش")) return;
        FormFactory.ShowAndClose(FormFactory.CreateSaleOrderForm(0, true, false), this);
    }

    /// <summary>
    /// Reopens the current stored order in a fresh form after confirmation. Forms without a
    /// positive _orderId show an error instead.
    /// </summary>
    private void ReloadForm()
    {
        if (!_orderId.HasValue || _orderId <= 0)
        {
            DialogHelper.ShowError("ابتدا فاکتوری را انتخاب کنید", "خطا");
            return;
        }

        if (!DialogHelper.ShowQuestion("آیا می خواهید فرم را دوباره بارگزاری کنید؟", "فاکتور فروش")) return;
        FormFactory.ShowAndClose(FormFactory.CreateSaleOrderForm(_orderId.Value, false, false), this);
    }

    /// <summary>
    /// OnFormLoaded has already checked _orderId on this path. The service result is copied into
    /// the order field before its Id is checked.
    /// </summary>
    private async Task LoadOrderData()
    {
        ArgumentNullException.ThrowIfNull(_orderId);

        var loadedOrder = await _saleOrderService.GetOrderByIdAsync(_orderId.Value);
        if (loadedOrder?.Order != null)
        {
            RemoveInvalidOrderDetails(loadedOrder.Order);
        }

        // A missing order, or one whose Id is 0, closes the form with a warning before any control
        // is bound.
        if (loadedOrder?.Order == null || loadedOrder.Order.Id == 0)
        {
            ShowWarning("متاسفانه فاکتوری برای بارگزاری وجود ندارد");
            CloseForm();
            return;
        }

        BindOrderDataToControls();
        ConfigureExistingOrderMode();
    }

    /// <summary>
    /// Pushes the order's header values into the controls, then builds the rows. The session's
    /// default branch, when set, replaces the order's stored BranchId.
    /// </summary>
    private void BindOrderDataToControls()
    {
        if (order.Id == 0)
        {
            return;
        }

        TxtOrderId.Text = order.Id.ToString();
        hiddenLockId.Text = order.Id.ToString();
        TxtDocNo.Text = order.DocNo;
        order.BranchId = Session.Current.DefaultBranch?.Id ?? order.BranchId;

        if (Session.Current.BranchList != null)
        {
            CmbBranches.SelectedValue = order.BranchId;
        }

        ChkIsForeignCurrency.Checked = order.IsForeignCurrency;

        if (order.DocDate != default)
        {
            TxtDate.Text = order.DocDate.PersianDateStringWithDayOfWeek();
            // The time box is filled from the order date's hour and minute: a DocDate of 14:05
            // shows as "14:05".
            if (DateTime.TryParse(order.DocDate.ToString("s"), out DateTime docDate))
            {
                TxtTime.Text = $"{docDate.Hour:D2}:{docDate.Minute:D2}";
            }
        }

        TxtDescription.Text = order.Description;
        TxtCustomField1.Text = order.CustomField1;
        TxtCustomField2.Text = order.CustomField2;
        TxtCustomField3.Text = order.CustomField3;

        // At this point the row list may still be empty, so these totals come from it before
        // BindOrderDetailsToControls refills it. That method's own UpdateFooterTotals produces the
        // final footer.
        CalculateOrderFooter();
        UpdateFooterTotals();
        CalculateWarehouseType(order);

        BindOrderDetailsToControls();

        // Builds a lightweight account from the stored id and the customer box text, so that
        // SaveOrderData finds an id through PersonFloatAccount.
        if (order.PersonFloatAccountId > 0)
        {
            order.PersonFloatAccount = new AccountFloat
            {
                Id = order.PersonFloatAccountId,
                Title = TxtPersonSearch.Text
            };
        }
    }

    /// <summary>
    /// Rebuilds the grid rows from order.OrderDetails. Details flagged IsDelete are skipped, and a
    /// detail without a unit shows "---".
    /// </summary>
    private void BindOrderDetailsToControls()
    {
        this.SuspendDrawing();
        OrderDetailViewModels.Clear();

        foreach (var detail in order.OrderDetails.Where(d => !d.IsDelete))
        {
            var viewModel = new OrderDetailViewModel();
            viewModel.UpdateFromOrderDetails(detail);
            viewModel.ProductCode = detail.Product?.Code;
            if (detail.Unit == null)
            {
                viewModel.UnitName = "---";
            }
            else
            {
                viewModel.UnitName = detail.Unit?.Name ?? "---";
            }

            OrderDetailViewModels.Add(viewModel);
        }

        this.ResumeDrawing();

        // Numbering and totals run after drawing resumes, over the rebuilt list.
        UpdateRowNumbers();
        UpdateFooterTotals();
    }

    /// <summary>
    /// Empties only the grid rows, unlike ClearDetails, which also clears order.OrderDetails.
    /// </summary>
    private void ClearOrderDetails()
    {
        OrderDetailViewModels.Clear();
        UpdateFooterTotals();
    }

    /// <summary>
    /// Once the first row holds a product, the foreign currency box is locked, and
    /// CheckIsForeignCurrency is started without being awaited. An empty grid leaves the box as it
    /// is.
    /// </summary>
    private void ConfigureExistingOrderMode()
    {
        if (DgvProductsServices.Rows.Count == 0) return;

        var firstRow = DgvProductsServices.Rows[0];
        if (firstRow.DataBoundItem is OrderDetailViewModel firstViewModel && firstViewModel.ProductId > 0)
        {
            DeactivateCurrencyCheckbox();
            _ = this.CheckIsForeignCurrency();
        }
    }

    private void DeactivateCurrencyCheckbox()
    {
        ChkIsForeignCurrency.Enabled = false;
    }

    /// <summary>
    /// Needs a current bound row and otherwise shows an error.
    /// </summary>
    private async Task SelectProductWithCtrlF()
    {
        OrderDetailViewModel? selectedRow = null;

        if (DgvProductsServices.CurrentRow?.DataBoundItem is OrderDetailViewModel currentViewModel)
        {
            selectedRow = currentViewModel;
        }

        if (selectedRow == null)
        {
            ShowError("ابتدا یک کالا انتخاب کنید");
            return;
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Runs a synchronous action. On any exception, the user message is shown first and then logged
    /// with the exception; the exception is not raised further.
    /// </summary>
    private void LogActionError(Action action, string userMessage)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            ShowError(userMessage);
            AppLogger.LogError(ex, userMessage);
        }
    }

    /// <summary>
    /// Sums the rows into the order and writes the footer. For rows with amounts 3000 and 2000 and
    /// discounts 300 and 0: TotalAmount is 5000, DiscountAmount 300 and PriceAmount 4700.
    /// TxtPercentAmount shows the discount sum.
    /// </summary>
    private void UpdateFooterTotals()
    {
        if (order == null)
            return;

        order.TotalAmount = OrderDetailViewModels.Sum(vm => vm.Amount);
        order.DiscountAmount = OrderDetailViewModels.Sum(vm => vm.Discount);
        order.PriceAmount = OrderDetailViewModels.Sum(vm => vm.AmountWithoutVat);
        order.TaxAmount = OrderDetailViewModels.Sum(vm => vm.Vat);
        order.NetAmount = OrderDetailViewModels.Sum(vm => vm.AmountWithVat);

        // These three boxes are rounded to whole numbers and grouped with n0; tax and net amounts
        // use TripleDigitSplitter instead.
        TxtTotalAmount.Text = $"{Math.Round(order.TotalAmount, 0):n0}";
        TxtPriceAmount.Text = $"{Math.Round(order.PriceAmount, 0):n0}";
        TxtPercentAmount.Text = $"{Math.Round(order.DiscountAmount, 0):n0}";
        // Each call sets this back colour again, replacing the one that
        // CheckPermissionsAndSetControls chose.
        TxtPercentAmount.BackColor = Color.FromArgb(240, 245, 255);

        TxtTaxAmount.Text = $"{order.TaxAmount.TripleDigitSplitter()}";
        TxtNetAmount.Text = $"{order.NetAmount.TripleDigitSplitter()}";
    }

    /// <summary>
    /// Opens the profit report only for the newest order. The order must have the highest Id among
    /// orders in the current fiscal year not flagged as deleted. For example, with stored orders 41
    /// and 42, a form showing 41 gets the warning. A missing fiscal year is queried as Id 0.
    /// </summary>
    private async Task SaleProfit()
    {
        long currentRowId = 0;
        try
        {
            // The context is disposed by await using when the try block ends.
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var fiscalYearId = Session.Current.FiscalYear?.Id ?? 0;
            var maxId = await context.Orders
                .AsNoTracking()
                .Where(x => x.IsDelete == false && x.FiscalYearId == fiscalYearId)
                .MaxAsync(x => (long?)x.Id) ?? 0;

            if (order.Id == maxId)
            {
                currentRowId = maxId;
            }

        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "Error loading max order id");
            ShowError("خطا در بازیابی اطلاعات فاکتور");
            return;
        }

        if (currentRowId == 0)
        {
            ShowWarning("فاکتور مورد نظر برای پیاده سازی گزارش سود آماده نیست");
            return;
        }

        if (order.Id == 0)
        {
            ShowWarning("حتما به این موضوع توجه داشته باشید که برای آنالیز سود فاکتور فروش باید آن را ذخیره کنید");
            return;
        }

        FrmSaleProfitReport frmSaleProfitReport = new(currentRowId);
        frmSaleProfitReport.Show();
        frmSaleProfitReport.MdiParent = MdiParent;
    }

    /// <summary>
    /// Sets the warehouse type of the given order to Stock unconditionally.
    /// </summary>
    private void CalculateWarehouseType(Orders order)
    {
        order.WarehouseType = OrderEnums.Warehouses.Stock;
    }

    /// <summary>
    /// Computes the same five order sums as UpdateFooterTotals without touching any control.
    /// </summary>
    private void CalculateOrderFooter()
    {
        if (order != null)
        {
            order.TotalAmount = OrderDetailViewModels.Sum(vm => vm.Amount);
            order.DiscountAmount = OrderDetailViewModels.Sum(vm => vm.Discount);
            order.PriceAmount = OrderDetailViewModels.Sum(vm => vm.AmountWithoutVat);
            order.TaxAmount = OrderDetailViewModels.Sum(vm => vm.Vat);
            order.NetAmount = OrderDetailViewModels.Sum(vm => vm.AmountWithVat);
        }
    }

    /// <summary>
    /// Enables the discount total box, white, only with the SpManually permission; without it the
    /// box is disabled and grey.
    /// </summary>
    private void CheckPermissionsAndSetControls()
    {
        if (TxtPercentAmount == null) return;

        var hasCustomerDiscountPermission = Session.PermissionService.Check(Constants.PermissionKeys.SpManually);
        TxtPercentAmount.Enabled = hasCustomerDiscountPermission;
        TxtPercentAmount.BackColor = hasCustomerDiscountPermission ? Color.White : Color.Gainsboro;
    }

    /// <summary>
    /// Returns the current opening cash id when the service reports one. A failed lookup or an
    /// exception returns (false, 0); exceptions are logged.
    /// </summary>
    private async Task<(bool success, long openingCashId)> ValidateOpeningCash()
    {
        try
        {
            var result = await _saleOrderService.GetOpeningCash();
            if (result.Status)
            {
                return (true, result.OpeningCash!.Id);
            }
            return (false, 0);
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex, "خطا در بارگذاری اطلاعات صندوق");
            return (false, 0);
        }
    }

    /// <summary>
    /// Saves with a success message, shows the saved id and number, and marks the order as an
    /// invoice before taking payment. BtnSetDefault stays disabled unless ProcessCashPayment
    /// completes.
    /// </summary>
    private async void SaveAndCashPayment(object? sender, EventArgs e)
    {
        var valid = await SaveOrderData(true);

        if (valid.Success == false)
        {
            return;
        }
        TxtOrderId.Text = valid.orderId.ToString();
        TxtDocNo.Text = order.DocNo;
        hiddenLockId.Text = order.Id.ToString();
        hiddenOrderType.Text = ((int)OrderEnums.OrderTypes.Invoice).ToString();
        BtnSetDefault.Enabled = false;

        await ProcessCashPayment();
    }

    /// <summary>
    /// Records a cash payment for the saved order. Every failure here leaves the order saved and
    /// only tells the user to collect payment later.
    /// </summary>
    private async Task ProcessCashPayment()
    {
        var openingCashCheck = await _saleOrderService.GetOpeningCash();
        if (!openingCashCheck.Status)
        {
            ShowError("فاکتور شما ذخیره شد، بازکنی صندوق خود را قبل از گرفتن وجه به مشتری انجام بدهید و برای دریافت وجه بعدا اقدام کنید");
            return;
        }

        DateTime gregorianDate;
        // The date is parsed only to check it; a bad date stops the payment after the save has
        // already happened.
        if (!DateTimeHelper.TryParsePersianDateToGregorian(TxtDate.Text, out gregorianDate))
        {
            ShowError("تاریخ شمسی انتخاب شده نادرست است");
            return;
        }

        // RefDocNo carries the numeric order id as text, RefDocNoBasedStyle carries the document
        // number, and the amount is the net total including VAT.
        var invoice = new Invoices
        {
            Id = 0,
            RefDocNo = order.Id.ToString(),
            RefDocNoBasedStyle = order.DocNo,
            AccountId = order.PersonFloatAccountId,
            Amount = order.NetAmount,
            TransactionTypeId = 1,
        };

        // The opening cash id falls back to 0 when the service returned no object.
        if (!await _saleOrderService.NewCashPayment(openingCashCheck.OpeningCash?.Id ?? 0, invoice))
        {
            ShowError("فاکتور شما ذخیره شد، ولی پرداخت نقدی ثبت نشد؛ برای دریافت وجه بعدا اقدام کنید");
            return;
        }

        ShowSuccess("فاکتور و پرداخت نقدی ثبت شدند");
        BtnSetDefault.Enabled = true;

        hiddenLockId.Text = order.Id.ToString();
        hiddenOrderType.Text = ((int)OrderEnums.OrderTypes.Invoice).ToString();
    }

    /// <summary>
    /// Card payment follows the cash flow but saves without a message. It puts the opening cash id
    /// on the invoice and lets OrderBasketForm record the payment, awaiting its Recorded result.
    /// </summary>
    private async void SaveAndCardPayment(object? sender, EventArgs e)
    {
        var valid = await SaveOrderData();

        if (valid.Success == false)
        {
            return;
        }

        var openingCashCheck = await _saleOrderService.GetOpeningCash();
        if (!openingCashCheck.Status)
        {
            ShowError("فاکتور شما ذخیره شد، بازکنی صندوق خود را قبل از گرفتن وجه به مشتری انجام بدهید و برای دریافت وجه بعدا اقدام کنید");
            return;
        }

        DateTime gregorianDate;
        if (!DateTimeHelper.TryParsePersianDateToGregorian(TxtDate.Text, out gregorianDate))
        {
            ShowError("تاریخ شمسی انتخاب شده نادرست است");
            return;
        }

        var invoice = new Invoices
        {
            Id = 0,
            RefDocNo = order.Id.ToString(),
            RefDocNoBasedStyle = order.DocNo,
            AccountId = order.PersonFloatAccountId,
            Amount = order.NetAmount,
            OpeningCashId = openingCashCheck.OpeningCash?.Id ?? 0,
            TransactionTypeId = 3
        };

        if (!await new Forms.sp.OrderBasketForm(invoice.RefDocNo, invoice.RefDocNoBasedStyle, invoice.AccountId, invoice.Amount, invoice.OpeningCashId).Recorded)
        {
            ShowError("فاکتور شما ذخیره شد، ولی پرداخت با کارت ثبت نشد؛ برای دریافت وجه بعدا اقدام کنید");
            return;
        }

        ShowSuccess("فاکتور و پرداخت با کارت ثبت شدند");
    }

    /// <summary>
    /// When the order already has a saved id, it is saved again first and the controls are updated.
    /// The invoice form then receives the id and a callback that saves once more with a message
    /// whenever the invoice form runs it.
    /// </summary>
    private async void StartSaleInvoice(object? sender, EventArgs? e)
    {
        if (hiddenLockId.Text.AsLong() != 0)
        {
            var valid = await SaveOrderData();

            if (valid.Success == false)
            {
                hiddenLockId.Text = order.Id.ToString();
                return;
            }

            TxtOrderId.Text = valid.orderId.ToString();
            TxtDocNo.Text = order.DocNo;
            hiddenLockId.Text = order.Id.ToString();
            hiddenOrderType.Text = ((int)OrderEnums.OrderTypes.Invoice).ToString();
        }

        async Task saveTask()
        {
            _ = await SaveOrderData(true);
        }

        // ShowAndClose opens the invoice form and closes this one. The callback captures this
        // form's state.
        FormFactory.ShowAndClose(new Belvivex.App.Forms.sp.FrmSaleInvoice(hiddenLockId.Text.AsLong(), saveTask), this);

    }

    /// <summary>
    /// Saves the order through the service. Rows are synced into the details first, and an invalid
    /// order stops the save. A failure returns (false, 0); success returns true and the new or
    /// existing id.
    /// </summary>
    private async Task<(bool Success, long orderId)> SaveOrderData(bool showMessageBox = false)
    {
        ShowInfo("در حال ثبت اطلاعات، لطفاً صبر کنید...");

        SyncViewModelsWithOrderDetails(order);

        if (!IsValid(order) || order == null)
        {
            return (false, 0);
        }

        // The customer id comes from the PersonFloatAccount object when present, else from
        // PersonFloatAccountId.
        var person = new AccountFloat
        {
            Id = order.PersonFloatAccount?.Id ?? order.PersonFloatAccountId
        };

        // With no customer id, the typed name becomes the account title. If the box is blank too,
        // the save stops and returns (false, 0) without a message.
        if (person.Id == 0)
        {
            if (string.IsNullOrWhiteSpace(TxtPersonSearch.Text))
            {
                return (false, 0);
            }
            person.Title = TxtPersonSearch.Text;
        }

        // The discount percent and the stock figures of all rows are refreshed before the order
        // goes to the service.
        UpdateDiscountPercent();

        RefreshStockQuantityForAllProducts();

        var result = await _saleOrderService.SaveOrder(order, person, order.Id);
        if (!result.IsSuccess)
        {
            ShowError(result.Message);
            return (false, 0);
        }

        // After a successful save, the description and the grid become editable, and the id is
        // written both to the visible box and to hiddenLockId.
        BtnClear.Enabled = false;
        TxtDescription.ReadOnly = false;
        DgvProductsServices.ReadOnly = false;

        TxtOrderId.Text = result.OrderId.ToString();
        hiddenLockId.Text = result.OrderId.ToString();

        if (showMessageBox)
        {
            ShowSuccess("فاکتور ذخیره شد");
        }

        // Only an edited order re-runs the currency lock check.
        if (!_isNew)
        {
            ConfigureExistingOrderMode();
        }

        return (true, result.OrderId);
    }

    /// <summary>
    /// Delegates to DefaultSaleOrder, which asks before resetting the layout.
    /// </summary>
    private async void BtnSetDefault_Click(object? sender, EventArgs e)
    {
        DefaultSaleOrder(sender, e);
    }

    /// <summary>
    /// Prepares the order for a final save. Rows are recalculated first, and a saved id in
    /// hiddenLockId replaces the order's Id. An unparsable date stops everything before the details
    /// are touched.
    /// </summary>
    private async Task SaveMainOrder()
    {
        // اطمینان از به‌روزرسانی سرجمع قبل از ذخیره‌ی نهایی
        RecalculateAllRows();

        if (hiddenLockId.Text.AsLong() != 0)
        {
            order.Id = hiddenLockId.Text.AsLong();
        }

        if (!DateTimeHelper.TryParsePersianDateToGregorian(TxtDate.Text, out DateTime gregorianDate))
        {
            ShowError("تاریخ شمسی انتخاب شده نادرست است");
            return;
        }

        // The date box is reformatted only after the date has passed the check above.
        UpdateDatePicker();

        // همگام‌سازی viewmodels با order details
        foreach (var item in OrderDetailViewModels)
        {
            // Rows are matched to details by Id. A match only gets its quantity, amount, unit
            // price and header ids updated; discount and tax fields are written only for new
            // details.
            var detailToUpdate = order.OrderDetails.FirstOrDefault(d => d.Id == item.Id);

            if (detailToUpdate != null)
            {
                // به‌روزرسانی فیلدهای اصلی
                detailToUpdate.Quantity = item.Quantity;
                detailToUpdate.Amount = item.Amount;
                detailToUpdate.UnitPrice = item.Price;

                // تنظیم هدر برای ذخیره
                detailToUpdate.CompanyId = order.CompanyId;
                detailToUpdate.BranchId = order.BranchId;
                detailToUpdate.FiscalYearId = order.FiscalYearId;
            }
            else
            {
                // مورد جدید: آیتم جدید به مجموعه اضافه کنیم
                var newDetail = new OrderDetails
                {
                    CompanyId = order.CompanyId,
                    BranchId = order.BranchId,
                    FiscalYearId = order.FiscalYearId,
                    OrderId = order.Id,
                    ProductId = item.ProductId,
                    Quantity = item.Quantity,
                    UnitPrice = item.Price,
                    Amount = item.Amount,
                    DiscountPercent = item.DiscountPercent,
                    DiscountAmount = item.Discount > 0 ? item.Discount : null,
                    TaxPercent = item.VatPercent,
                    TaxAmount = item.Vat > 0 ? item.Vat : null,
                    Description = item.Description
                };

                order.OrderDetails.Add(newDetail);
            }
        }

        // پر کردن فیلدهای order با داده‌های کنترل‌ها
        UpdateOrderPropertiesFromControls();
    }

    /// <summary>
    /// The default discount rate applies only when the setting turns discounts on by default;
    /// otherwise new rows start at 0.
    /// </summary>
    private decimal GetDefaultDiscountPercent()
    {
        var settings = AppSettingsHolder.CurrentSettings;
        if (!settings.CalculateDiscountByDefault)
            return 0;

        return settings.DefaultDiscountRate;
    }

    /// <summary>
    /// Discount and VAT columns need the global-settings permission; without it a clicked column
    /// becomes read-only. Clicking the discount percent also marks it as changed by the user.
    /// </summary>
    private void Dgv_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
        {
            var viewModel = DgvProductsServices.Rows[e.RowIndex].DataBoundItem as OrderDetailViewModel;
            if (viewModel != null)
            {
                if (e.ColumnIndex == DgvProductsServices.Columns["colDiscountPercent"]!.Index ||
                    e.ColumnIndex == DgvProductsServices.Columns["colDiscount"]!.Index ||
                    e.ColumnIndex == DgvProductsServices.Columns["colVat"]!.Index ||
                    e.ColumnIndex == DgvProductsServices.Columns["colVatPercent"]!.Index)
                {
                    if (!Session.PermissionService.Check(Constants.PermissionKeys.EditGlobalSettings))
                    {
                        // ReadOnly is set on the whole column, so every row loses editing in that
                        // column, not just the clicked cell.
                        DgvProductsServices.Columns[e.ColumnIndex].ReadOnly = true;
                        ShowError("شما مجوز ویرایش این ستون را ندارید");
                        return;
                    }

                    if (e.ColumnIndex == DgvProductsServices.Columns["colDiscountPercent"]!.Index)
                    {
                        userChangedPercent = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Right-click opens the grid menu at the mouse position when a row is current. On MouseDown
    /// the current row is still the one before this click. Left-click on a product name cell opens
    /// the product picker for that row.
    /// </summary>
    private void Dgv_MouseDown(object? sender, MouseEventArgs e)
    {
        var selectedRow = DgvProductsServices.CurrentRow?.DataBoundItem as OrderDetailViewModel;

        if (e.Button == MouseButtons.Right)
        {
            if (selectedRow != null)
            {
                var location = DgvProductsServices.GetCellDisplayRectangle(
                    DgvProductsServices.CurrentCell.ColumnIndex,
                    DgvProductsServices.CurrentCell.RowIndex,
                    true);
                CtxMainGridOptions.Show(DgvProductsServices, e.Location);
            }
        }

        if (e.Button == MouseButtons.Left)
        {
            var hit = DgvProductsServices.HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.Cell && hit.ColumnIndex == DgvProductsServices.Columns["colProductName"]!.Index)
            {
                var viewModel = DgvProductsServices.Rows[hit.RowIndex].DataBoundItem as OrderDetailViewModel;
                if (viewModel != null)
                {
                    // The clicked row becomes current first: the picker fills the current row.
                    DgvProductsServices.CurrentCell = DgvProductsServices.Rows[hit.RowIndex].Cells[hit.ColumnIndex];
                    PickProductFromModule();
                }
            }
        }
    }

    /// <summary>
    /// Row numbers are 1-based and follow list order, so they must be rerun after any add or
    /// removal.
    /// </summary>
    private void UpdateRowNumbers()
    {
        for (int i = 0; i < OrderDetailViewModels.Count; i++)
        {
            OrderDetailViewModels[i].Row = i + 1;
        }
    }

    /// <summary>
    /// Enter is suppressed so the box does not beep. A blank box opens the picker only when the
    /// setting allows it; any text goes to ProcessProductSearchAsync. F3 always opens the picker.
    /// Errors raised synchronously are logged and shown.
    /// </summary>
    private void TxtProductSearch_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            e.SuppressKeyPress = true;
            try
            {
                string searchTerm = TxtProductSearch.Text.Trim();
                if (string.IsNullOrWhiteSpace(searchTerm))
                {
                    if (AppSettingsHolder.CurrentSettings.CanOpenProductSelectionFormWhenSaleOrderCodeFieldIsEmpty)
                    {
                        PickProductFromModule();
                        return;
                    }

                }
                else
                {
                    ProcessProductSearchAsync();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "خطای Enter در کادر جستجوی کالا/خدمات");
                ShowError($"خطا در جستجوی کالا/خدمات:\r\n{ex.Message}");
            }
        }

        if (e.KeyCode == Keys.F3)
        {
            e.Handled = true;
            e.SuppressKeyPress = true;
            PickProductFromModule();
        }
    }

    /// <summary>
    /// Exports a saved order to Excel. On failure the second tuple value is shown as the error
    /// text, so it carries either a path or a message.
    /// </summary>
    private async void ExportToExcel(object? sender, EventArgs e)
    {
        if (order.Id == 0)
        {
            ShowError("شماره داخلی فاکتور نمی‌تواند خالی باشد");
            return;
        }

        var (success, filePath) = await _reportService.GenerateSaleInvoiceInExcelAsync(order.Id);
        if (success)
        {
            ShowSuccess("فایل اکسل با موفقیت ایجاد شد و در مسیر زیر ذخیره گردید:" + Environment.NewLine + Environment.NewLine + "مسیر فایل:" + Environment.NewLine + filePath);
        }
        else
        {
            ShowError(filePath);
        }
    }

    /// <summary>
    /// Generates a PDF for a saved order and shows it in a modal viewer. As with Excel, the second
    /// value is the error text on failure.
    /// </summary>
    private async void ShowInPDF(object? sender, EventArgs e)
    {
        if (order.Id == 0)
        {
            ShowError("شماره داخلی سفارش نمی‌تواند خالی باشد");
            return;
        }

        var (success, filePath) = await _reportService.GenerateSaleInvoiceInPdfAsync(order.Id);

        if (success)
        {
            var result = new ReportResult() { Success = true, FilePath = filePath };
            FrmPdfViewer frmPdfViewer = new(result);
            _ = frmPdfViewer.ShowDialog();
        }
        else
        {
            ShowError(filePath);
        }
    }

    /// <summary>
    /// Recalculates every row only when the discount total box is the active control.
    /// </summary>
    private void TryRecalculateOnFieldLoss()
    {
        var activeControl = this.ActiveControl;

        if (activeControl == TxtPercentAmount)
        {
            RecalculateAllRows();
        }
    }

    /// <summary>
    /// Without the ImportantOrderManually permission, each key press only shows an error.
    /// </summary>
    private void TxtPriceAmount_KeyDown(object? sender, KeyEventArgs e)
    {
        if (!Session.PermissionService.Check(Constants.PermissionKeys.ImportantOrderManually))
        {
            ShowError("شما مجوز دسترسی به این بخش را ندارید");
            return;
        }
        else
        {
            var regex = "[0-9]";
            if (("" + e.KeyCode).Last().ToString().All(d => regex.Contains(d)))
                HandleDecimalKeyDown(sender, e);
        }
    }

    /// <summary>
    /// Looks up stock for the current row's product. It sums the Inventory quantities for that
    /// product in the selected warehouse, falling back to warehouse 1. Rows at 5 and 3 give 8; no
    /// rows give 0 through the nullable sum. The query runs synchronously on the UI thread each
    /// time the selection changes.
    /// </summary>
    private void UpdateStockQuantityForSelectedProduct()
    {
        if (DgvProductsServices.CurrentRow?.DataBoundItem is OrderDetailViewModel viewModel && viewModel.ProductId > 0)
        {
            var context = _dbContextFactory.CreateDbContext();
            var warehouseId = WarehouseId > 0 ? WarehouseId : 1;

            var totalStock = context.Inventory
                .AsNoTracking()
                .Where(s => s.ProductId == viewModel.ProductId && s.WarehouseId == warehouseId)
                .Sum(s => (decimal?)s.Quantity) ?? 0;

            viewModel.StockQuantity = totalStock;
        }
    }

    /// <summary>
    /// Updates the stock of every row that has a product, with one query per row. It returns at
    /// once if the form has no handle or has been disposed.
    /// </summary>
    private void RefreshStockQuantityForAllProducts()
    {
        if (!IsHandleCreated || IsDisposed)
            return;

        this.SuspendDrawing();

        try
        {
            var context = _dbContextFactory.CreateDbContext();
            var warehouseId = WarehouseId > 0 ? WarehouseId : 1;

            foreach (var viewModel in OrderDetailViewModels)
            {
                if (viewModel.ProductId > 0)
                {
                    var totalStock = context.Inventory
                        .AsNoTracking()
                        .Where(s => s.ProductId == viewModel.ProductId && s.WarehouseId == warehouseId)
                        .Sum(s => (decimal?)s.Quantity) ?? 0;

                    viewModel.StockQuantity = totalStock;
                }
            }

            // Refresh display after updating all stock quantities
            if (DgvProductsServices.CurrentRow?.DataBoundItem is OrderDetailViewModel)
            {
                // Only the current row's stock cell is redrawn explicitly.
                var rowIndex = DgvProductsServices.CurrentRow.Index;
                var colIndex = DgvProductsServices.Columns["colStockQuantity"]!.Index;
                DgvProductsServices.InvalidateCell(colIndex, rowIndex);
            }
        }
        finally
        {
            this.ResumeDrawing();
        }
    }

    /// <summary>
    /// Builds a detail from a picker result, using the session's company, branch and fiscal year.
    /// With Quantity 2, UnitPrice 500 and ConversionRate 12, CalculatedQuantity is 24 and Amount is
    /// 1000. Discounts start null, and the tax percent follows the VAT default setting.
    /// </summary>
    private Belvivex.Core.Data.Models.OrderDetails CreateOrderDetailFromSelection(SpProductSelectionResult selection)
    {
        return new Core.Data.Models.OrderDetails
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            OrderId = order.Id,
            ProductId = selection.ProductId,
            UnitId = selection.UnitId,
            MainUnitId = selection.MainUnitId,
            Quantity = selection.Quantity,
            CalculatedQuantity = selection.Quantity * selection.ConversionRate,
            UnitPrice = selection.UnitPrice,
            Amount = selection.Quantity * selection.UnitPrice,
            DiscountPercent = null,
            DiscountAmount = null,
            TaxPercent = AppSettingsHolder.CurrentSettings.CalculateVatByDefault
                ? AppSettingsHolder.CurrentSettings.DefaultVatRate
                : 0,
            TaxAmount = null,
            Description = ""
        };
    }

    #endregion

}
