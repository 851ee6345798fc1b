using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Belvivex.App.Modules.ProductPickers.Forms;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp;

/// <summary>
/// Members the built pieces (FrmSaleOrder.cs, FrmSaleOrder.Designer.cs) call and no piece defines.
/// The designer's own buttons are joined to the main piece's actions that no other control starts.
/// </summary>
public partial class FrmSaleOrder
{
    #region Designer events

    // Bottom buttons: save with cash payment, save with card payment, close.
    private void AcceptButton_Click(object? sender, EventArgs e) => SaveAndCashPayment(sender, e);
    private void ApplyButton_Click(object? sender, EventArgs e) => SaveAndCardPayment(sender, e);
    private void CancelButton_Click(object? sender, EventArgs e) => CloseForm();

    // Row buttons beside the grid.
    private async void MoveUpButton_Click(object? sender, EventArgs e) => await AddNewRow();
    private async void MoveDownButton_Click(object? sender, EventArgs e) => await DeleteRow();

    private void NotesLookupButton_Click(object? sender, EventArgs e) => OpenStockDetailsForm(sender!, e);
    private void OptionsButton_Click(object? sender, EventArgs e) => PaymentMaturityCalculator(sender, e);
    private void GridMenuItem_Click(object? sender, EventArgs e) => SelectExistingProductWithCtrlF(sender, e);
    private void DateButton_Click(object? sender, EventArgs e) => UpdateDatePicker();
    private void CodeLookupButton_Click(object? sender, EventArgs e) => PickProductWithDialog(sender, e);
    private void HeaderWizardButton_Click(object? sender, EventArgs e) => OpenCustomerSelectionForm(sender, e);

    // Custom field buttons: the values are picked by the custom-field cache (ApplyCustomFields).
    private void FilterButton1_Click(object? sender, EventArgs e) => ApplyCustomFields();
    private void FilterButton2_Click(object? sender, EventArgs e) => ApplyCustomFields();
    private void FilterButton3_Click(object? sender, EventArgs e) => ApplyCustomFields();

    // Product code box: Enter searches, leaving the box recalculates the totals.
    private void CodeTextBox_KeyPress(object? sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == (char)Keys.Enter)
        {
            e.Handled = true;
            TxtProductSearch_KeyDown(sender, new KeyEventArgs(Keys.Enter));
        }
    }

    private void CodeTextBox_Leave(object? sender, EventArgs e) => TryRecalculateOnFieldLoss();

    #endregion

    #region Messages and helpers

    private static void ShowError(string message) => DialogHelper.ShowError(message);
    private static void ShowWarning(string message) => DialogHelper.ShowWarning(message);
    private static void ShowSuccess(string message) => DialogHelper.ShowSuccess(message);
    private static void ShowInfo(string message) => DialogHelper.ShowInfo(message);
    private static bool ConfirmDelete(string message) => DialogHelper.ShowQuestion(message, "حذف");

    /// <summary>Asks, and runs the action only on yes.</summary>
    private static async void ShowQuestion(string message, string title, Func<Task> onYes)
    {
        if (DialogHelper.ShowQuestion(message, title))
            await EventHandlerExtensions.RunSafeAsync(onYes);
    }

    /// <summary>Runs the action with the wait cursor (and the loading text in the status bar when given).</summary>
    private async Task RunSafeAsync(Func<Task> action, string? userMessage = null, string? loadingMessage = null)
    {
        UseWaitCursor = true;
        if (!string.IsNullOrEmpty(loadingMessage))
            FrmMain.SetProgressStatus(loadingMessage!);
        try
        {
            await EventHandlerExtensions.RunSafeAsync(action, userMessage);
        }
        finally
        {
            UseWaitCursor = false;
        }
    }

    private void CloseForm() => Close();

    private void SuspendDrawing() => SuspendLayout();
    private void ResumeDrawing() => ResumeLayout(true);

    #endregion

    #region Grid

    /// <summary>Recomputes every row and the footer.</summary>
    private void RecalculateAllRows()
    {
        foreach (var viewModel in OrderDetailViewModels)
            RecalculateViewModel(viewModel);

        UpdateFooterTotals();
        DgvProductsServices.Refresh();
    }

    private void OnCellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || e.RowIndex >= OrderDetailViewModels.Count)
            return;

        var viewModel = OrderDetailViewModels[e.RowIndex];
        RecalculateViewModel(viewModel);
        viewModel.UpdateFromOrderDetails();
        UpdateFooterTotals();
    }

    // The row leaves the list after this event, so numbers and totals follow once it is gone.
    private void Dgv_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
        => BeginInvoke(new Action(() =>
        {
            UpdateRowNumbers();
            UpdateFooterTotals();
        }));

    private void Dgv_DataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e) => UpdateRowNumbers();

    private async void Dgv_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete && !_isReadOnly)
        {
            e.Handled = true;
            await DeleteRow();
        }
    }

    /// <summary>
    /// Writes the grid rows back onto the order lines: a row keeps its stored line
    /// (OriginalOrderDetail) or gets a new one.
    /// </summary>
    private void SyncViewModelsWithOrderDetails(Orders target)
    {
        // Header first: number, date, notes, custom fields, customer and warehouse from the controls.
        UpdateOrderPropertiesFromControls();

        target.OrderDetails ??= new List<OrderDetails>();
        target.OrderDetails.Clear();

        foreach (var viewModel in OrderDetailViewModels)
        {
            var detail = viewModel.OriginalOrderDetail ?? new OrderDetails
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
            };

            detail.OrderId = target.Id;
            detail.ProductId = viewModel.ProductId;
            detail.UnitId = viewModel.UnitId;
            detail.MainUnitId = viewModel.MainUnitId;
            detail.Quantity = viewModel.Quantity;
            detail.CalculatedQuantity = viewModel.Quantity * viewModel.ConversionRate;
            detail.UnitPrice = viewModel.UnitPrice;
            detail.Amount = viewModel.Amount;
            detail.DiscountPercent = viewModel.DiscountPercent;
            detail.DiscountAmount = viewModel.DiscountAmount;
            detail.AfterDiscountAmount = viewModel.AmountWithoutVat;
            detail.TaxPercent = viewModel.TaxPercent;
            detail.TaxAmount = viewModel.Vat;
            detail.TotalAmount = viewModel.AmountWithVat;
            detail.Description = viewModel.Description;

            viewModel.OriginalOrderDetail = detail;
            target.OrderDetails.Add(detail);
        }
    }

    /// <summary>An order needs at least one line with a product and a positive quantity.</summary>
    private bool IsValid(Orders target)
    {
        if (target?.OrderDetails == null || !target.OrderDetails.Any(d => d.ProductId > 0 && d.Quantity > 0))
        {
            ShowWarning("هیچ کالایی در فاکتور وارد نشده است");
            return false;
        }

        return true;
    }

    #endregion

    #region Controls the designer does not create

    private ComboBox CmbWarehouse;
    private ComboBox CmbIssuerAndReceiver;
    private ComboBox CmbBranches;
    private CheckBox ChkIsForeignCurrency;
    private TextBox hiddenOrderType;
    private TextBox TxtTime;

    /// <summary>
    /// Creates the controls only the code uses (the designer has no counterpart for them) in a strip
    /// at the bottom of the products page.
    /// </summary>
    private void CreateCodeOnlyControls()
    {
        var strip = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom,
            AutoSize = true,
            RightToLeft = RightToLeft.Yes,
            WrapContents = true,
        };

        T Add<T>(T control, string text) where T : Control
        {
            control.Text = text;
            if (control is Button button) button.AutoSize = true;
            strip.Controls.Add(control);
            return control;
        }

        TxtPersonSearch = Add(new TextBox { Width = 200 }, string.Empty);
        BtnSelectPerson = Add(new Button(), "انتخاب مشتری");
        BtnFindProduct = Add(new Button(), "انتخاب کالا");
        BtnAddRow = Add(new Button(), "ردیف جدید");
        BtnDeleteRow = Add(new Button(), "حذف ردیف");
        BtnClear = Add(new Button(), "پاک کردن");
        BtnSetDefault = Add(new Button(), "تنظیمات پیش‌فرض جدول");
        BtnPreviewNumbers = Add(new Button(), "پیش‌شماره");
        BtnAddCategory = Add(new Button(), "گروه کالا");
        BtnDeliveryCompletePreview = Add(new Button(), "سبد سفارش");
        BtnRefreshStockGoods = Add(new Button(), "بروزرسانی موجودی");
        CmbWarehouse = Add(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 }, string.Empty);
        CmbIssuerAndReceiver = Add(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 }, string.Empty);
        CmbBranches = Add(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 }, string.Empty);
        ChkIsForeignCurrency = Add(new CheckBox { AutoSize = true }, "ارزی");
        TxtTime = Add(new TextBox { Width = 60 }, string.Empty);
        hiddenOrderType = Add(new TextBox { Visible = false }, string.Empty);

        BtnDeleteRow.Click += DeleteRow;
        CmbWarehouse.SelectedIndexChanged += CmbWarehouse_SelectedIndexChanged;
        TxtPriceAmount.KeyDown += TxtPriceAmount_KeyDown;

        TabPageProducts.Controls.Add(strip);
    }

    #endregion

    #region Print

    private long CurrentOrderId => hiddenLockId.Text.AsLong();

    private async void PrintOrder(object? sender, EventArgs e)
    {
        if (CurrentOrderId <= 0)
        {
            ShowWarning("ابتدا سفارش را ذخیره کنید");
            return;
        }

        await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(nameof(FrmSaleOrder), CurrentOrderId), "چاپ سفارش فروش");
    }

    private void QuickPrint(object? sender, EventArgs e) => PrintOrder(sender, e);

    #endregion

    #region Modes

    /// <summary>Price and discount columns follow their edit permissions.</summary>
    private void ApplyColumnsEditPermissions() => SetDataGridViewColumnsState();

    /// <summary>
    /// A saved order opened for editing: the actions on a saved order are on, the currency box
    /// follows the loaded lines and the columns follow their permissions.
    /// </summary>
    private void SetControlsForExisting()
    {
        TxtDocNo.ReadOnly = true;
        TxtOrderId.ReadOnly = true;
        TxtPercentAmount.ReadOnly = true;
        TxtTotalAmount.ReadOnly = true;
        TxtTaxAmount.ReadOnly = true;
        TxtNetAmount.ReadOnly = true;
        TxtPriceAmount.ReadOnly = true;

        ToolBarOrder.BtnDelete.Enabled = true;
        ToolBarOrder.BtnEdit.Enabled = true;
        ToolBarOrder.BtnPaymentMaturityCalculate.Enabled = true;
        ToolBarOrder.BtnInvoiceSettlement.Enabled = true;
        ToolBarOrder.BtnQuickPrint.Enabled = true;
        ToolBarOrder.BtnPrintWithTemplate.Enabled = true;
        ToolBarOrder.BtnToPDF.Enabled = true;
        ToolBarOrder.BtnToExcel.Enabled = true;
        ToolBarOrder.BtnToInvoice.Enabled = true;

        ConfigureExistingOrderMode();
        SetDataGridViewColumnsState();
    }

    /// <summary>Reopens the current saved order in an editable form.</summary>
    private void OpenEditForm()
    {
        if (CurrentOrderId <= 0)
        {
            ShowWarning("ابتدا سفارشی را انتخاب کنید");
            return;
        }

        FormFactory.ShowAndClose(FormFactory.CreateSaleOrderForm(CurrentOrderId, false), this);
    }

    #endregion

    #region Lists, search and settlement

    /// <summary>Fills the warehouse list with the company's active warehouses and selects the order's one.</summary>
    private async Task LoadWarehouseList()
    {
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var companyId = Session.Current.CompanyId;
        var warehouses = await context.Warehouses
            .AsNoTracking()
            .Where(w => w.IsActive && w.CompanyId == companyId)
            .OrderBy(w => w.Id)
            .Select(w => new Qviw_Stocks { WarehouseId = w.Id, WarehouseName = w.Name })
            .ToListAsync();

        CmbWarehouse.DataSource = warehouses;
        CmbWarehouse.DisplayMember = nameof(Qviw_Stocks.WarehouseName);
        CmbWarehouse.ValueMember = nameof(Qviw_Stocks.WarehouseId);

        var selected = warehouses.FirstOrDefault(w => w.WarehouseId == WarehouseId) ?? warehouses.FirstOrDefault();
        if (selected != null)
        {
            CmbWarehouse.SelectedItem = selected;
            WarehouseId = selected.WarehouseId;
        }
    }

    /// <summary>
    /// Settlement of the order: the settlement panel of the sale invoice made from this order, or of the
    /// order's customer while it has no invoice yet.
    /// </summary>
    private async void SaleFactorSettlement(object? sender, EventArgs e)
    {
        if (order.Id <= 0)
        {
            ShowWarning("ابتدا سفارش را ذخیره کنید");
            return;
        }

        await RunSafeAsync(async () =>
        {
            await using var context = await _dbContextFactory.CreateDbContextAsync();
            var invoiceId = await context.Invoices.AsNoTracking()
                .Where(i => i.OrderId == order.Id)
                .Select(i => (long?)i.Id)
                .FirstOrDefaultAsync();

            var panel = FormFactory.CreateInvoiceSettlementPanel(invoiceId, order.PersonFloatAccountId);
            panel.MdiParent = MdiParent;
            panel.Show();
        }, "خطا در باز کردن تسویه فاکتور");
    }

    /// <summary>
    /// A discount percent the user edited by hand is applied to the line amounts before saving, and the
    /// recomputed lines go back onto the order.
    /// </summary>
    private void UpdateDiscountPercent()
    {
        if (!userChangedPercent)
            return;

        RecalculateAllRows();
        SyncViewModelsWithOrderDetails(order);
        userChangedPercent = false;
    }

    /// <summary>
    /// Enter in the product box: a product whose code is the typed text is added as a new line (main unit,
    /// price of the default price type); anything else opens the product picker.
    /// </summary>
    private async Task ProcessProductSearchAsync()
    {
        var term = TxtProductSearch.Text.Trim();
        await using var context = await _dbContextFactory.CreateDbContextAsync();
        var product = await context.Products.AsNoTracking()
            .Where(p => p.IsActive && p.Code == term)
            .Select(p => new { p.Id, p.Name, p.UnitId })
            .FirstOrDefaultAsync();

        if (product == null)
        {
            PickProductFromModule();
            return;
        }

        var units = await _saleOrderService.GetProductUnitsAsync(product.Id, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
        var unit = units.FirstOrDefault();

        await AddNewRow();
        var viewModel = OrderDetailViewModels[OrderDetailViewModels.Count - 1];
        viewModel.ProductCode = term;
        AddSelectedProductToViewModel(new SpProductSelectionResult
        {
            ProductId = product.Id,
            ProductTitle = product.Name,
            MainUnitId = product.UnitId,
            UnitId = unit?.UnitId ?? product.UnitId,
            UnitName = unit?.UnitName ?? string.Empty,
            ConversionRate = unit?.ConversionRate ?? 1,
            Quantity = 1,
            UnitPrice = unit?.Price ?? 0,
        }, viewModel);

        TxtProductSearch.SelectAll();
    }

    /// <summary>A digit typed into an amount box: once it is in, the amount is shown with thousands separators.</summary>
    private void HandleDecimalKeyDown(object? sender, KeyEventArgs e)
    {
        if (sender is not TextBox box)
            return;

        BeginInvoke(new Action(() =>
        {
            var digits = new string(box.Text.Where(char.IsDigit).ToArray());
            if (decimal.TryParse(digits, out var value))
            {
                box.Text = value.TripleDigitSplitter();
                box.SelectionStart = box.Text.Length;
            }
        }));
    }

    /// <summary>The currency box of a loaded order shows the order's own currency.</summary>
    private Task CheckIsForeignCurrency()
    {
        ChkIsForeignCurrency.Checked = order.IsForeignCurrency;
        return Task.CompletedTask;
    }

    #endregion
}
