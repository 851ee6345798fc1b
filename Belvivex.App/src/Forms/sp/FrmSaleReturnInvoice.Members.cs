/*
 * Holds the sale-return invoice form's layout and its line-editing logic. InitializeComponent
 * builds a header of label and input rows, the lines grid with totals, a custom-fields tab and the
 * button bar, and wires each button and key to the methods below. The loaded invoice (_invoice)
 * and the grid's line list (_invoiceDetails) are the shared state. PopulateFormFields copies the
 * invoice into the controls and lines, and the grid handlers keep each line's amounts, sort order
 * and the totals labels in step. SaveAsync copies the lines back onto the invoice before saving.
 * Lookups by code or name set _personFloatAccountId and _warehouseId, which validation and saving
 * read.
 */
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.App.Dtos.Session;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp;

// فاکتور برگشت از فروش: the members FrmSaleReturnInvoice.cs calls and no piece defines
// (its designer piece is another version: InitializeComponent builds the controls the main piece declares).
public partial class FrmSaleReturnInvoice
{
    /// <summary>
    /// Builds all controls and wires their events. The header table has four columns and Row adds a
    /// label plus a flow panel of inputs, so two such pairs share each table row. In each tab and
    /// on the form, controls are added fill-first and top-docked last, so the edge docks claim
    /// their space before the grid or tab control fills the rest. Save and Save-and-print share
    /// BtnSave_Click, and Enter in a code box runs the same lookup as its search button.
    /// SetupDataGridColumns and ConfigureToolbarButtons run last, once the grid and toolbar exist.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        Toolbar = new BaseToolbar { Dock = DockStyle.Top, Name = nameof(Toolbar) };
        TabControlMain = new CustomTabControl { Dock = DockStyle.Fill, RightToLeftLayout = true, Name = nameof(TabControlMain) };
        TabPageMain = new TabPage { Text = "مشخصات فاکتور", Name = nameof(TabPageMain) };
        TabPageDetails = new TabPage { Text = "فیلدهای سفارشی", Name = nameof(TabPageDetails) };

        LblDocNumber = new Label { Text = "شماره سند :", AutoSize = true };
        TxtDocNumber = new TextBox();
        LblDocDate = new Label { Text = "تاریخ :", AutoSize = true };
        TxtDocDateJalali = new MaskedTextBox { Mask = "0000/00/00" };
        LblCustomer = new Label { Text = "مشتری :", AutoSize = true };
        TxtCustomerCode = new TextBox();
        TxtCustomerSearch = new TextBox();
        BtnCustomerSearch = new Button { Text = "...", Width = 30 };
        TxtCustomerDisplay = new TextBox { Width = 200 };
        BtnCustomerSelectionDialog = new Button { Text = "انتخاب مشتری", AutoSize = true };
        LblWarehouse = new Label { Text = "انبار :", AutoSize = true };
        TxtWarehouseCode = new TextBox();
        TxtWarehouseSearch = new TextBox();
        BtnWarehouseSearch = new Button { Text = "...", Width = 30 };
        TxtWarehouseDisplay = new TextBox { Width = 200 };
        LblReference = new Label { Text = "فاکتور مرجع :", AutoSize = true };
        TxtReferenceCode = new TextBox();
        TxtReferenceSearch = new TextBox();
        BtnReferenceSearch = new Button { Text = "...", Width = 30 };
        TxtReferenceDisplay = new TextBox { Width = 200 };
        LblReceiverName = new Label { Text = "تحویل گیرنده :", AutoSize = true };
        TxtReceiverName = new TextBox { Width = 200 };
        LblDescription = new Label { Text = "توضیحات :", AutoSize = true };
        TxtDescription = new TextBox { Width = 400 };
        BtnProductSelectionDialog = new Button { Text = "انتخاب کالا", AutoSize = true };

        LblTotalCaption = new Label { Text = "جمع کل :", AutoSize = true };
        LblTotal = new Label { AutoSize = true };
        LblTotalTaxCaption = new Label { Text = "مالیات :", AutoSize = true };
        LblTotalTax = new Label { AutoSize = true };
        LblTotalNet = new Label { AutoSize = true };

        DgvInvoice = new DataGridViewTotals { Dock = DockStyle.Fill, Name = nameof(DgvInvoice) };

        TableLayoutMain = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
        PanelCustomField1 = new Panel { Dock = DockStyle.Top, Height = 30 };
        TxtCustomField1 = new TextBox { Dock = DockStyle.Fill };
        BtnCustomField1 = new Button { Dock = DockStyle.Right, Width = 120 };
        PanelCustomField2 = new Panel { Dock = DockStyle.Top, Height = 30 };
        TxtCustomField2 = new TextBox { Dock = DockStyle.Fill };
        BtnCustomField2 = new Button { Dock = DockStyle.Right, Width = 120 };
        PanelCustomField3 = new Panel { Dock = DockStyle.Top, Height = 30 };
        TxtCustomField3 = new TextBox { Dock = DockStyle.Fill };
        BtnCustomField3 = new Button { Dock = DockStyle.Right, Width = 120 };
        PanelCustomField1.Controls.AddRange([TxtCustomField1, BtnCustomField1]);
        PanelCustomField2.Controls.AddRange([TxtCustomField2, BtnCustomField2]);
        PanelCustomField3.Controls.AddRange([TxtCustomField3, BtnCustomField3]);
        TableLayoutMain.Controls.Add(PanelCustomField1, 0, 0);
        TableLayoutMain.Controls.Add(PanelCustomField2, 0, 1);
        TableLayoutMain.Controls.Add(PanelCustomField3, 0, 2);
        TabPageDetails.Controls.Add(TableLayoutMain);

        var header = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 4, RightToLeft = RightToLeft.Yes };
        void Row(Label label, params Control[] controls)
        {
            header.Controls.Add(label);
            var flow = new FlowLayoutPanel { AutoSize = true, WrapContents = false, RightToLeft = RightToLeft.Yes };
            flow.Controls.AddRange(controls);
            header.Controls.Add(flow);
        }
        Row(LblDocNumber, TxtDocNumber);
        Row(LblDocDate, TxtDocDateJalali);
        Row(LblCustomer, TxtCustomerCode, TxtCustomerSearch, BtnCustomerSearch, TxtCustomerDisplay, BtnCustomerSelectionDialog);
        Row(LblWarehouse, TxtWarehouseCode, TxtWarehouseSearch, BtnWarehouseSearch, TxtWarehouseDisplay);
        Row(LblReference, TxtReferenceCode, TxtReferenceSearch, BtnReferenceSearch, TxtReferenceDisplay);
        Row(LblReceiverName, TxtReceiverName);
        Row(LblDescription, TxtDescription, BtnProductSelectionDialog);
        var totals = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, RightToLeft = RightToLeft.Yes };
        totals.Controls.AddRange([LblTotalCaption, LblTotal, LblTotalTaxCaption, LblTotalTax, LblTotalNet]);
        TabPageMain.Controls.Add(DgvInvoice);
        TabPageMain.Controls.Add(totals);
        TabPageMain.Controls.Add(header);
        TabControlMain.TabPages.AddRange([TabPageMain, TabPageDetails]);

        ExitContextMenu = new ContextMenuStrip(components);
        GoToDocListMenuItem = new ToolStripMenuItem { Text = "لیست فاکتورها" };
        ExitContextMenu.Items.Add(GoToDocListMenuItem);
        BtnSave = new Button { Text = "ذخیره", AutoSize = true };
        BtnSaveAndPrint = new Button { Text = "ذخیره و چاپ", AutoSize = true };
        BtnPrev = new Button { Text = "قبلی", AutoSize = true };
        BtnNext = new Button { Text = "بعدی", AutoSize = true };
        BtnExitContextMenu = new Button { Text = "خروج", AutoSize = true, ContextMenuStrip = ExitContextMenu };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, RightToLeft = RightToLeft.Yes };
        buttons.Controls.AddRange([BtnSave, BtnSaveAndPrint, BtnPrev, BtnNext, BtnExitContextMenu]);

        Controls.Add(TabControlMain);
        Controls.Add(buttons);
        Controls.Add(Toolbar);
        ClientSize = new Size(1100, 650);
        RightToLeft = RightToLeft.Yes;
        RightToLeftLayout = true;
        StartPosition = FormStartPosition.CenterParent;
        Name = nameof(FrmSaleReturnInvoice);

        BtnSave.Click += BtnSave_Click;
        BtnSaveAndPrint.Click += BtnSave_Click;
        BtnExitContextMenu.Click += (_, _) => Close();
        GoToDocListMenuItem.Click += (_, _) => FormFactory.ShowAndClose(FormFactory.CreateSaleInvoiceListForm(), this);
        BtnProductSelectionDialog.Click += (_, _) => this.RunSafe(SelectProductsAsync);
        BtnCustomerSearch.Click += (_, _) => this.RunSafe(() => FindCustomerAsync(TxtCustomerSearch.Text));
        BtnWarehouseSearch.Click += (_, _) => this.RunSafe(() => FindWarehouseAsync(TxtWarehouseSearch.Text));
        TxtCustomerCode.KeyDown += (_, e) => { if (e.KeyCode == Keys.Enter) this.RunSafe(() => FindCustomerAsync(TxtCustomerCode.Text)); };
        TxtWarehouseCode.KeyDown += (_, e) => { if (e.KeyCode == Keys.Enter) this.RunSafe(() => FindWarehouseAsync(TxtWarehouseCode.Text)); };
        Toolbar.BtnAdd.Click += (_, _) => CmdNew_Click();
        Toolbar.BtnEdit.Click += (_, _) => CmdEdit_Click();
        Toolbar.BtnDelete.Click += (_, _) => this.RunSafe(CmdDelete_ClickAsync);
        Toolbar.BtnProfileView.Click += (_, _) => ShowPersonProfile();
        Toolbar.BtnExit.Click += (_, _) => Close();

        SetupDataGridColumns();
        ConfigureToolbarButtons();
    }

    /// <summary>Shows the loaded (or new) invoice's header and lines in the controls.</summary>
    private void PopulateFormFields()
    {
        TxtDocNumber.Text = _invoice.DocNo ?? string.Empty;
        // A default DocDate leaves the date box as it was instead of showing year 1.
        if (_invoice.DocDate != default)
            TxtDocDateJalali.Text = DateTimeHelper.ToPersianDate(_invoice.DocDate);
        TxtDescription.Text = _invoice.Description ?? string.Empty;
        TxtCustomField1.Text = _invoice.CustomField1 ?? string.Empty;
        TxtCustomField2.Text = _invoice.CustomField2 ?? string.Empty;
        TxtCustomField3.Text = _invoice.CustomField3 ?? string.Empty;

        // Customer and warehouse are copied only for ids above zero, so a blank invoice keeps ids
        // already chosen in the form.
        if (_invoice.PersonFloatAccountId > 0)
        {
            _personFloatAccountId = _invoice.PersonFloatAccountId;
            TxtCustomerCode.Text = _invoice.PersonFloatAccount?.Code ?? string.Empty;
            TxtCustomerDisplay.Text = _invoice.PersonFloatAccount?.Name ?? string.Empty;
        }
        if (_invoice.WarehouseId > 0)
        {
            _warehouseId = _invoice.WarehouseId;
            TxtWarehouseCode.Text = _invoice.Warehouse?.Code ?? string.Empty;
            TxtWarehouseDisplay.Text = _invoice.Warehouse?.Name ?? string.Empty;
        }
        // The reference box shows the referenced invoice's id, or stays empty when there is none.
        TxtReferenceCode.Text = _invoice.ReferenceInvoiceId?.ToString() ?? string.Empty;

        // Lines are rebuilt in SortIndex order, so the grid shows them in their saved order before
        // the totals are recomputed.
        _invoiceDetails.Clear();
        foreach (var detail in _invoice.InvoiceDetails.OrderBy(d => d.SortIndex))
            _invoiceDetails.Add(InvoiceDetailViewModel.FromInvoiceDetail(detail));
        UpdateTotals();
    }

    /// <summary>
    /// A new invoice gets its header (number, date, ...) from the service; the warehouse and
    /// customer names are read for their ids.
    /// </summary>
    private async Task PopulateWarehousePersonDocTypeDropdownAsync()
    {
        // Only a new invoice has its type set to sale return before the service fills the header;
        // the number and date boxes are then refreshed from it.
        if (_isNew)
        {
            _invoice.InvoiceTypeId = (long)InvoiceType.SaleReturn;
            await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(_invoice, _warehouseId, InvoiceType.SaleReturn);
            TxtDocNumber.Text = _invoice.DocNo ?? string.Empty;
            if (_invoice.DocDate != default)
                TxtDocDateJalali.Text = DateTimeHelper.ToPersianDate(_invoice.DocDate);
        }

        // Only the warehouse is looked up, and only while its display box is empty, so a name
        // already shown by PopulateFormFields is kept.
        using var context = _contextFactory.CreateDbContext();
        if (_warehouseId > 0 && string.IsNullOrEmpty(TxtWarehouseDisplay.Text))
        {
            var warehouse = await context.Warehouses.AsNoTracking().FirstOrDefaultAsync(w => w.Id == _warehouseId);
            if (warehouse != null)
            {
                TxtWarehouseCode.Text = warehouse.Code ?? string.Empty;
                TxtWarehouseDisplay.Text = warehouse.Name;
            }
        }
    }

    private void InitializeColumns()
    {
        foreach (DataGridViewColumn column in DgvInvoice.Columns)
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
    }

    private void SetupInitialFocus() => ActiveControl = TxtCustomerCode;

    private async Task FindCustomerAsync(string text)
    {
        // Blank input does nothing. The first account whose code equals the text or whose name
        // contains it is taken. No match shows the select-customer error and keeps the previous
        // choice.
        if (string.IsNullOrWhiteSpace(text)) return;
        text = text.Trim();
        using var context = _contextFactory.CreateDbContext();
        var account = await context.FloatAccounts.AsNoTracking()
            .FirstOrDefaultAsync(a => a.Code == text || a.Name.Contains(text));
        if (account == null)
        {
            DialogHelper.ShowError(Resources.msgSelectCustomerFirst, Resources.titleError);
            return;
        }
        _personFloatAccountId = account.Id;
        TxtCustomerCode.Text = account.Code;
        TxtCustomerDisplay.Text = account.Name;
        // Products can be picked once a customer is set.
        BtnProductSelectionDialog.Enabled = true;
    }

    private async Task FindWarehouseAsync(string text)
    {
        if (string.IsNullOrWhiteSpace(text)) return;
        text = text.Trim();
        using var context = _contextFactory.CreateDbContext();
        var warehouse = await context.Warehouses.AsNoTracking()
            .FirstOrDefaultAsync(w => w.Code == text || w.Name.Contains(text));
        // No match returns silently and keeps the earlier warehouse.
        if (warehouse == null) return;
        _warehouseId = warehouse.Id;
        TxtWarehouseCode.Text = warehouse.Code ?? string.Empty;
        TxtWarehouseDisplay.Text = warehouse.Name;
    }

    /// <summary>Opens the product picker and adds the chosen products as lines of this return.</summary>
    private async Task SelectProductsAsync()
    {
        if (_isReadOnly) return;
        // The picker is scoped to the current warehouse and the sale-return type.
        using var picker = new FrmSpProductSelector(_contextFactory, _warehouseId, InvoiceType.SaleReturn);
        if (await FormDialogHelper.ShowDialogAsync(picker, this) != DialogResult.OK) return;

        foreach (var selection in picker.SelectionResults)
        {
            var detail = CreateInvoiceDetail(selection);
            var viewModel = await _invoiceService.ConvertToViewModelAsync(detail, _invoiceDetails.Count + 1);
            _invoiceDetails.Add(viewModel);
        }
        _rowsAdded = _invoiceDetails.Count > 0;
        UpdateTotals();
    }

    private void UpdateTotals()
    {
        LblTotal.Text = _invoiceDetails.Sum(d => d.Amount).ToString("N0");
        LblTotalTax.Text = _invoiceDetails.Sum(d => d.TaxAmount ?? 0).ToString("N0");
        LblTotalNet.Text = _invoiceDetails.Sum(d => d.TotalAmount).ToString("N0");
    }

    /// <summary>A changed quantity, price or discount recomputes that line's amounts.</summary>
    private void DgvInvoice_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // _isBusy stops re-entry, since the assignments and ResetItem below can raise
        // CellValueChanged again. Rows outside the line list are ignored.
        if (_isBusy || e.RowIndex < 0 || e.RowIndex >= _invoiceDetails.Count) return;
        _isBusy = true;
        try
        {
            var line = _invoiceDetails[e.RowIndex];
            // For example, quantity 2 at conversion rate 12 gives 24; a unit price of 50,000 gives
            // 100,000; 10% discount gives 10,000 and 90,000 after discount; 9% tax gives 8,100;
            // the total is 98,100.
            line.CalculatedQuantity = line.Quantity * line.ConversionRate;
            line.Amount = line.Quantity * line.UnitPrice;
            // A discount percent above zero overwrites the discount amount; with no percent, an
            // amount typed directly stays.
            if (line.DiscountPercent is > 0)
                line.DiscountAmount = Math.Round(line.Amount * line.DiscountPercent.Value / 100m, 0);
            line.AfterDiscountAmount = line.Amount - (line.DiscountAmount ?? 0);
            line.TaxAmount = Math.Round((line.AfterDiscountAmount ?? 0) * (line.TaxPercent ?? 0) / 100m, 0);
            line.TotalAmount = (line.AfterDiscountAmount ?? 0) + (line.TaxAmount ?? 0);
            // ResetItem redraws only this row from the changed line.
            _bindingSource.ResetItem(e.RowIndex);
            UpdateTotals();
        }
        finally
        {
            _isBusy = false;
        }
    }

    private void DgvInvoice_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
    {
        if (_isReadOnly)
        {
            e.Cancel = true;
            return;
        }
        BeginInvoke(new Action(() =>
        {
            for (int i = 0; i < _invoiceDetails.Count; i++)
                _invoiceDetails[i].SortIndex = i + 1;
            UpdateTotals();
        }));
    }

    /// <summary>A right click selects the row under the mouse.</summary>
    private void DgvInvoice_MouseDown(object? sender, MouseEventArgs e)
    {
        // Selecting on right click makes the selection match the row under the pointer.
        if (e.Button != MouseButtons.Right) return;
        var hit = DgvInvoice.HitTest(e.X, e.Y);
        if (hit.RowIndex >= 0)
        {
            DgvInvoice.ClearSelection();
            DgvInvoice.Rows[hit.RowIndex].Selected = true;
        }
    }

    /// <summary>The product-name button cell opens the product picker.</summary>
    private void DgvInvoice_CellClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (DgvInvoice.Columns[e.ColumnIndex].Name == ModelMetadata.ProductsServices.Name.Name)
            this.RunSafe(SelectProductsAsync);
    }

    private void DgvInvoice_SelectionChanged(object? sender, EventArgs e)
    {
        // The customer may come from the loaded invoice or from a lookup made in this form.
        Toolbar.BtnProfileView.Enabled = _invoice.PersonFloatAccountId > 0 || _personFloatAccountId > 0;
    }

    /// <summary>The grid is bound in InitializeComponent, before the constructor creates the line list.</summary>
    private void DgvInvoice_DataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
    {
        // UpdateTotals reads _invoiceDetails, so it is skipped while that list is still null.
        if (_invoiceDetails != null) UpdateTotals();
    }

    /// <summary>Insert opens the product picker; Delete removes the current line.</summary>
    private void DgvInvoice_KeyDown(object? sender, KeyEventArgs e)
    {
        if (_isReadOnly) return;
        if (e.KeyCode == Keys.Insert)
        {
            e.Handled = true;
            this.RunSafe(SelectProductsAsync);
        }
        else if (e.KeyCode == Keys.Delete && DgvInvoice.CurrentRow is { Index: >= 0 } row && row.Index < _invoiceDetails.Count)
        {
            e.Handled = true;
            _invoiceDetails.RemoveAt(row.Index);
            for (int i = 0; i < _invoiceDetails.Count; i++)
                _invoiceDetails[i].SortIndex = i + 1;
            UpdateTotals();
        }
    }

    /// <summary>A return needs a customer and at least one line.</summary>
    private bool ValidateForm()
    {
        // Either the lookup id or the loaded invoice's customer is enough.
        if (_personFloatAccountId <= 0 && _invoice.PersonFloatAccountId <= 0)
        {
            DialogHelper.ShowError(Resources.msgSelectCustomerFirst, Resources.titleError);
            return false;
        }
        if (_invoiceDetails.Count == 0)
        {
            DialogHelper.ShowError(Resources.msgErrorSavingSaleReturnInvoice, Resources.titleError);
            return false;
        }
        return true;
    }

    /// <summary>Copies the grid lines onto the invoice, saves it, and reopens it read-only.</summary>
    private async Task SaveAsync()
    {
        if (_isReadOnly) return;
        // The invoice's line collection is rebuilt from the grid, so lines removed in the grid are
        // absent from what is saved.
        _invoice.InvoiceDetails.Clear();
        foreach (var line in _invoiceDetails)
        {
            _invoice.InvoiceDetails.Add(new InvoiceDetails
            {
                Id = line.OriginalInvoiceDetail?.Id ?? 0,
                CompanyId = Current.CompanyId,
                BranchId = Current.BranchId,
                FiscalYearId = Current.FiscalYearId,
                InvoiceId = _invoice.Id,
                SortIndex = (int)line.SortIndex,
                ProductId = line.ProductId,
                UnitId = line.UnitId,
                MainUnitId = line.MainUnitId,
                Quantity = line.Quantity,
                CalculatedQuantity = line.Quantity * line.ConversionRate,
                UnitPrice = line.UnitPrice,
                Amount = line.Quantity * line.UnitPrice,
                DiscountPercent = line.DiscountPercent,
                DiscountAmount = line.DiscountAmount,
                TaxPercent = line.TaxPercent,
                TaxAmount = line.TaxAmount,
                Description = line.Description
            });
        }

        var (success, invoiceId) = await SaveInvoiceAsync();
        // On failure the form stays open with its edits.
        if (!success) return;

        DialogHelper.ShowInfo(Resources.Success, Resources.titleInfo);
        // After a save this form closes and the saved invoice opens in a new read-only form.
        FormFactory.ShowAndClose(FormFactory.CreateSaleReturnInvoiceForm(invoiceId, false, true), this);
    }
}
