/*
 * Builds the purchase-return invoice form in code and runs it: the form either loads an existing
 * invoice or prepares a new one, lets the user edit its lines in a grid backed by
 * _invoiceDetailsBindingList, pick the person, and then save, delete or print through
 * _invoiceService and _reportService. Loaded details become view models in the binding list.
 * CalculateAndSetInvoiceTotals recomputes them, and SaveAsync writes them back into
 * objInvoiceToSave.InvoiceDetails. objInvoiceToSave, _personId, _warehouseId and the binding list
 * are shared state that every handler reads and writes. InitializeFormAsync must finish before
 * editing, since it creates the grid columns and fills the header.
 */
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp;

// فرم فاکتور برگشت از خرید: the members FrmPurchaseReturnInvoice.cs calls and no piece defines
// (InitializeComponent here builds the controls the main piece declares).
public partial class FrmPurchaseReturnInvoice
{
    /// <summary>
    /// Creates and lays out every control, then wires all handlers; the async ones are started
    /// through RunSafe rather than awaited in the event.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        baseSubToolbar = new BaseToolbar { Dock = DockStyle.Top, Name = nameof(baseSubToolbar) };
        customTabControl = new CustomTabControl { Dock = DockStyle.Fill, RightToLeftLayout = true, Name = nameof(customTabControl) };
        tabPage1InvoiceInfo = new TabPage { Text = "مشخصات فاکتور", Name = nameof(tabPage1InvoiceInfo) };
        tabPage3 = new TabPage { Text = "فیلدهای سفارشی", Name = nameof(tabPage3) };

        txtInvoiceNo = new TextBox { ReadOnly = true };
        txtDocumentNo = new TextBox();
        txtPersianDate = new MaskedTextBox { Mask = "0000/00/00" };
        btnPersianShamsiDate = new Button { Text = "...", Width = 30 };
        txtPersonReference = new TextBox();
        txtPersonName = new TextBox { ReadOnly = true };
        btnFindPerson = new Button { Text = "...", Width = 30 };
        btnShowPersonStatus = new Button { Text = "وضعیت شخص" };
        lblBalance = new Label { AutoSize = true };
        txtInvoiceDescription = new TextBox();
        txtDueDate = new TextBox();
        btnDueDateShamsiDate = new Button { Text = "...", Width = 30 };
        txtContract = new TextBox();
        txtPurchaseOrder = new TextBox();
        txtReceiptAndDispatch = new TextBox();
        txtContact = new TextBox();
        txtAddress = new TextBox();
        txtSettlement = new TextBox();
        btnShowSettlement = new Button { Text = "تسویه" };
        label21 = new Label { Text = "شماره فاکتور :", AutoSize = true };
        label5 = new Label { Text = "تاریخ :", AutoSize = true };
        label4 = new Label { Text = "شخص :", AutoSize = true };
        label19 = new Label { Text = "توضیحات :", AutoSize = true };
        label12 = new Label { Text = "سررسید :", AutoSize = true };
        label8 = new Label { Text = "قرارداد / سفارش خرید :", AutoSize = true };
        label9 = new Label { Text = "رسید و حواله :", AutoSize = true };
        label23 = new Label { Text = "تماس / نشانی :", AutoSize = true };
        label22 = new Label { Text = "تسویه :", AutoSize = true };
        label24 = new Label { Text = "شماره سند :", AutoSize = true };
        label25 = new Label { Text = "مانده :", AutoSize = true };

        contextMenuStrip = new ContextMenuStrip(components);
        deleteToolStripMenuItem = new ToolStripMenuItem { Text = "حذف ردیف" };
        contextMenuStrip.Items.Add(deleteToolStripMenuItem);
        dataGridViewInvoiceDetails = new DataGridViewTotals { Dock = DockStyle.Fill, ContextMenuStrip = contextMenuStrip, Name = nameof(dataGridViewInvoiceDetails) };

        tlpTabPage3 = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
        pnlCustomField1 = new Panel { Dock = DockStyle.Top, Height = 30 };
        _customField1 = new TextBox { Dock = DockStyle.Fill };
        _CustomBtn1 = new Button { Dock = DockStyle.Right, Width = 120 };
        pnlCustomField2 = new Panel { Dock = DockStyle.Top, Height = 30 };
        _customField2 = new TextBox { Dock = DockStyle.Fill };
        _CustomBtn2 = new Button { Dock = DockStyle.Right, Width = 120 };
        pnlCustomField3 = new Panel { Dock = DockStyle.Top, Height = 30 };
        _customField3 = new TextBox { Dock = DockStyle.Fill };
        _CustomBtn3 = new Button { Dock = DockStyle.Right, Width = 120 };
        pnlCustomField1.Controls.AddRange([_customField1, _CustomBtn1]);
        pnlCustomField2.Controls.AddRange([_customField2, _CustomBtn2]);
        pnlCustomField3.Controls.AddRange([_customField3, _CustomBtn3]);
        tlpTabPage3.Controls.Add(pnlCustomField1, 0, 0);
        tlpTabPage3.Controls.Add(pnlCustomField2, 0, 1);
        tlpTabPage3.Controls.Add(pnlCustomField3, 0, 2);
        tabPage3.Controls.Add(tlpTabPage3);

        var header = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 4, RightToLeft = RightToLeft.Yes };
        void Row(Label label, params Control[] controls)
        {
            header.Controls.Add(label);
            var flow = new FlowLayoutPanel { AutoSize = true, WrapContents = false, RightToLeft = RightToLeft.Yes };
            flow.Controls.AddRange(controls);
            header.Controls.Add(flow);
        }
        Row(label21, txtInvoiceNo);
        Row(label24, txtDocumentNo);
        Row(label5, txtPersianDate, btnPersianShamsiDate);
        Row(label4, txtPersonReference, btnFindPerson, txtPersonName, btnShowPersonStatus);
        Row(label25, lblBalance);
        Row(label12, txtDueDate, btnDueDateShamsiDate);
        Row(label8, txtContract, txtPurchaseOrder);
        Row(label9, txtReceiptAndDispatch);
        Row(label23, txtContact, txtAddress);
        Row(label22, txtSettlement, btnShowSettlement);
        Row(label19, txtInvoiceDescription);
        tabPage1InvoiceInfo.Controls.Add(dataGridViewInvoiceDetails);
        tabPage1InvoiceInfo.Controls.Add(header);
        customTabControl.TabPages.AddRange([tabPage1InvoiceInfo, tabPage3]);

        btnOk = new Button { Text = "تایید", AutoSize = true };
        btnSave = new Button { Text = "ذخیره", AutoSize = true };
        btnSubmitter = new Button { Text = "ذخیره و جدید", AutoSize = true };
        btnEditProduct = new Button { Text = "انتخاب کالا", AutoSize = true };
        btnClose = new Button { Text = "انصراف", AutoSize = true };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, RightToLeft = RightToLeft.Yes };
        buttons.Controls.AddRange([btnOk, btnSave, btnSubmitter, btnEditProduct, btnClose]);

        Controls.Add(customTabControl);
        Controls.Add(buttons);
        Controls.Add(baseSubToolbar);
        ClientSize = new Size(1100, 650);
        RightToLeft = RightToLeft.Yes;
        RightToLeftLayout = true;
        StartPosition = FormStartPosition.CenterParent;
        Name = nameof(FrmPurchaseReturnInvoice);

        btnOk.Click += (_, _) => this.RunSafe(() => SaveAsync(closeAfterSave: true));
        btnSave.Click += (_, _) => this.RunSafe(() => SaveAsync(closeAfterSave: false));
        btnSubmitter.Click += (_, _) => this.RunSafe(SaveAndNewAsync);
        btnClose.Click += (_, _) => Close();
        btnEditProduct.Click += (_, _) => this.RunSafe(() => SelectProductInGrid(this));
        btnFindPerson.Click += (_, _) => this.RunSafe(SelectPersonAsync);
        btnShowPersonStatus.Click += btnShowPersonStatus_Click;
        btnPersianShamsiDate.Click += (_, _) => FrmPersianDatePicker.ShowDatePicker(txtPersianDate, d => txtPersianDate.Text = d, this, true);
        btnDueDateShamsiDate.Click += (_, _) => FrmPersianDatePicker.ShowDatePicker(txtDueDate, d => txtDueDate.Text = d, this, true);
        txtPersonReference.KeyDown += (_, e) => { if (e.KeyCode == Keys.Enter) this.RunSafe(LoadPersonByCodeAsync); };
        deleteToolStripMenuItem.Click += (_, _) => RemoveCurrentRow();
        baseSubToolbar.BtnAdd.Click += (_, _) => OpenNewInvoiceForm();
        baseSubToolbar.BtnEdit.Click += (_, _) => OpenEditInvoiceForm();
        baseSubToolbar.BtnDelete.Click += (_, _) => this.RunSafe(DeleteAsync);
        baseSubToolbar.BtnProfileView.Click += (_, _) => ShowPersonProfile();
        baseSubToolbar.BtnQuickPrint.Click += (_, _) => this.RunSafe(PrintAsync);
        baseSubToolbar.BtnExit.Click += (_, _) => Close();
    }

    /// <summary>
    /// Sets up the grid, custom fields and permissions, fills objInvoiceToSave and the lines,
    /// copies the header to the controls, loads the person and computes totals, in that order.
    /// </summary>
    private async Task InitializeFormAsync()
    {
        SetupDataGridViewColumns();
        RefreshCustomField();
        ApplyToolbarPermissions();

        // The invoice is treated as new when any one of these holds, so an id of zero counts as
        // new even when _isNew is false.
        if (_isNew || !_invoiceId.HasValue || _invoiceId <= 0)
        {
            // The type is put on the object before the service fills the header for a new invoice.
            objInvoiceToSave.InvoiceTypeId = (long)InvoiceType.PurchaseReturn;
            await _invoiceService.FillInvoiceHeaderForNewInvoiceAsync(objInvoiceToSave, _warehouseId, InvoiceType.PurchaseReturn);
        }
        else
        {
            var loaded = await _invoiceService.LoadInvoiceAsync(_invoiceId.Value);
            // Id, person and warehouse are taken from the loaded invoice, so the product picker
            // and the person lookup later use the invoice's own values.
            CopyInvoiceToSave(loaded);
            objInvoiceToSave.Id = loaded.Id;
            _personId = loaded.PersonFloatAccountId;
            _warehouseId = loaded.WarehouseId;
            // The list is cleared before refilling so lines are not doubled; sortIndex numbers
            // lines in load order, e.g. three details get 1, 2 and 3.
            _invoiceDetailsBindingList.Clear();
            long sortIndex = 1;
            foreach (var detail in loaded.InvoiceDetails)
                _invoiceDetailsBindingList.Add(await _invoiceService.ConvertToViewModelAsync(detail, sortIndex++));
        }

        this.InvokeSafe(() =>
        {
            txtInvoiceNo.Text = objInvoiceToSave.DocNo;
            txtDocumentNo.Text = objInvoiceToSave.RefDocNo;
            // A DocDate still at its default falls back to today.
            txtPersianDate.Text = objInvoiceToSave.DocDate == default ? DateTime.Now.ToPersianDate() : objInvoiceToSave.DocDate.ToPersianDate();
            txtInvoiceDescription.Text = objInvoiceToSave.Description;
            _customField1.Text = objInvoiceToSave.CustomField1;
            _customField2.Text = objInvoiceToSave.CustomField2;
            _customField3.Text = objInvoiceToSave.CustomField3;
            EnforceSecuritySettings();
        });
        // Does nothing when _personId is zero or less, so a new invoice without a person keeps
        // empty person fields.
        await LoadPersonAsync(_personId);
        await CalculateAndSetInvoiceTotals(this);
        // The flag is set last, so it is only true once lines and totals are in place.
        _enableCalculatedChangedEvent = true;
    }

    /// <summary>Locks the columns that are computed from the others (amount, tax, net).</summary>
    private void SetupReadOnlyColumns()
    {
        // RowNumber and ProductId are locked too; the Contains check skips names that
        // SetupDataGridViewColumns did not create.
        foreach (var name in new[] { nameof(InvoiceDetailViewModel.RowNumber), nameof(InvoiceDetailViewModel.ProductId), nameof(InvoiceDetailViewModel.Amount),
                     nameof(InvoiceDetailViewModel.AmountAfterDiscount), nameof(InvoiceDetailViewModel.TaxAmount), nameof(InvoiceDetailViewModel.NetAmount) })
        {
            if (dataGridViewInvoiceDetails.Columns.Contains(name))
                dataGridViewInvoiceDetails.Columns[name].ReadOnly = true;
        }
    }

    /// <summary>A new invoice starts with today's date and an empty person; the number comes from the save.</summary>
    private void SetupNewInvoiceControls()
    {
        txtInvoiceNo.ReadOnly = true;
        // A blank or partly typed date is replaced with today; a complete one is kept.
        if (string.IsNullOrWhiteSpace(txtPersianDate.Text) || !txtPersianDate.MaskFull)
            txtPersianDate.Text = DateTime.Now.ToPersianDate();
        btnSave.Enabled = true;
        btnOk.Enabled = true;
        btnSubmitter.Enabled = true;
    }

    /// <summary>
    /// Recomputes every line (amount, discount, tax, net) as InvoiceService does on save and shows the sums.
    /// </summary>
    private Task CalculateAndSetInvoiceTotals(Form owner)
    {
        foreach (var item in _invoiceDetailsBindingList)
        {
            // Example: Quantity 3 × UnitPrice 1000 gives Amount 3000; with 10% discount
            // DiscountAmount is 300, after-discount 2700; with 9% tax TaxAmount is 243 and
            // TotalAmount 2943.
            item.Amount = item.Quantity * item.UnitPrice;
            // When DiscountPercent is null or zero the existing DiscountAmount is kept and
            // subtracted as entered.
            if (item.DiscountPercent is > 0)
                item.DiscountAmount = Math.Round(item.Amount * item.DiscountPercent.Value / 100, 0);
            item.AfterDiscountAmount = item.Amount - (item.DiscountAmount ?? 0);
            // Discount and tax are rounded to whole units; Math.Round rounds a midpoint to the
            // even neighbour.
            item.TaxAmount = Math.Round((item.AfterDiscountAmount ?? 0) * (item.TaxPercent ?? 0) / 100, 0);
            item.TotalAmount = (item.AfterDiscountAmount ?? 0) + (item.TaxAmount ?? 0);
            item.CalculatedQuantity = item.Quantity * item.ConversionRate;
        }

        owner.InvokeSafe(() =>
        {
            // ResetBindings(false) refreshes the shown values without rebuilding columns.
            _bindingSource.ResetBindings(false);
            dataGridViewInvoiceDetails.Invalidate();
        });
        return Task.CompletedTask;
    }

    /// <summary>Drops lines that have no product and renumbers the rest.</summary>
    private Task ValidateProductLists()
    {
        // Walks backwards so RemoveAt does not shift rows that have not been checked yet.
        for (var i = _invoiceDetailsBindingList.Count - 1; i >= 0; i--)
        {
            if (_invoiceDetailsBindingList[i].ProductId <= 0)
                _invoiceDetailsBindingList.RemoveAt(i);
        }

        for (var i = 0; i < _invoiceDetailsBindingList.Count; i++)
            _invoiceDetailsBindingList[i].SortIndex = i + 1;
        return Task.CompletedTask;
    }

    /// <summary>Opens the product picker and adds the chosen products as lines of this return.</summary>
    private async Task SelectProductInGrid(Form owner)
    {
        if (_isReadOnly) return;
        using var picker = new FrmSpProductSelector(_dbContextFactory, _warehouseId, InvoiceType.PurchaseReturn);
        // A cancelled picker leaves the lines unchanged.
        if (await FormDialogHelper.ShowDialogAsync(picker, owner) != DialogResult.OK) return;

        foreach (var selection in picker.SelectionResults)
        {
            var detail = CreateInvoiceDetail(selection);
            // Count + 1 continues the numbering, e.g. with four lines the picks get 5, then 6.
            var viewModel = await _invoiceService.ConvertToViewModelAsync(detail, _invoiceDetailsBindingList.Count + 1);
            _invoiceDetailsBindingList.Add(viewModel);
        }

        await CalculateAndSetInvoiceTotals(owner);
    }

    private Task LogErrorAsync(Exception ex)
    {
        AppLogger.LogError(ex, Name);
        return Task.CompletedTask;
    }

    /// <summary>Delete removes the current line; Insert opens the product picker.</summary>
    private void HandleDataGridViewKeyDown(object? sender, KeyEventArgs e)
    {
        if (_isReadOnly) return;
        // The key is marked handled so it is not processed further after this handler acts.
        if (e.KeyCode == Keys.Delete)
        {
            e.Handled = true;
            RemoveCurrentRow();
        }
        else if (e.KeyCode == Keys.Insert)
        {
            e.Handled = true;
            this.RunSafe(() => SelectProductInGrid(this));
        }
    }

    private void RemoveCurrentRow()
    {
        // Rejects the case with no current row and any row past the list, such as the grid's
        // new-row placeholder whose index equals Count.
        if (_isReadOnly || dataGridViewInvoiceDetails.CurrentRow is not { Index: >= 0 } row || row.Index >= _invoiceDetailsBindingList.Count)
            return;
        _invoiceDetailsBindingList.RemoveAt(row.Index);
        // After removal the remaining lines are renumbered and totals recomputed.
        this.RunSafe(ValidateProductLists);
        this.RunSafe(() => CalculateAndSetInvoiceTotals(this));
    }

    /// <summary>The person's remaining balance (debit minus credit of the float account).</summary>
    private async Task ShowPersonProgressAsync()
    {
        // The balance needs a selected person.
        if (_personId <= 0)
        {
            CustomMessageBox.Show(MessageStrings.TheProcessCannotBeContinuedWithoutSelectingAPersonCode, GeneralStringConstants.Error);
            return;
        }

        await using var db = await _dbContextFactory.CreateDbContextAsync();
        // The balance is taken as of the current time and shown with thousands separators and no
        // decimals.
        var balance = await Belvivex.App.Utilities.Sp.CustomerHelper.CalculateCustomerRemainingAsync(_dbContextFactory, _personId, DateTime.Now);
        this.InvokeSafe(() => lblBalance.Text = balance.ToString("N0"));
    }

    private async Task SelectPersonAsync()
    {
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        // Only active float accounts are offered, listed by name and code, with the person label
        // as the title.
        var account = await SelectorService.ShowSelectorAsync(db.FloatAccounts.Where(f => f.IsActive), label4.Text, f => f.Name, f => f.Code, owner: this);
        if (account != null) await LoadPersonAsync(account.Id);
    }

    private async Task LoadPersonByCodeAsync()
    {
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        var code = txtPersonReference.Text.Trim();
        // An unknown code yields 0, so LoadPersonAsync returns and the previously chosen person
        // stays.
        var id = await db.FloatAccounts.Where(f => f.Code == code).Select(f => f.Id).FirstOrDefaultAsync();
        await LoadPersonAsync(id);
    }

    private async Task LoadPersonAsync(long floatAccountId)
    {
        if (floatAccountId <= 0) return;
        await using var db = await _dbContextFactory.CreateDbContextAsync();
        // Person is included because contact and address come from it; mobile is preferred over
        // phone.
        var account = await db.FloatAccounts.Include(f => f.Person).FirstOrDefaultAsync(f => f.Id == floatAccountId);
        if (account == null) return;
        // _personId holds the float account Id, not a person id.
        _personId = account.Id;
        this.InvokeSafe(() =>
        {
            txtPersonReference.Text = account.Code;
            txtPersonName.Text = account.Name;
            txtContact.Text = account.Person?.MobileNumber ?? account.Person?.PhoneNumber;
            txtAddress.Text = account.Person?.Address;
        });
    }

    /// <summary>Writes the form and the grid lines into the invoice and saves it through the invoice service.</summary>
    private async Task<bool> SaveAsync(bool closeAfterSave)
    {
        if (_isReadOnly) return false;
        // Lines without a product are dropped and renumbered before anything is written.
        await ValidateProductLists();
        BindFormToObj();

        // The details are rebuilt from the grid every save; a line that came from a loaded invoice
        // reuses its OriginalInvoiceDetail, and a new line gets the session's company, branch and
        // fiscal year.
        objInvoiceToSave.InvoiceDetails.Clear();
        foreach (var item in _invoiceDetailsBindingList)
        {
            var detail = item.OriginalInvoiceDetail ?? new InvoiceDetails
            {
                CompanyId = Session.Current.CompanyId,
                BranchId = Session.Current.BranchId,
                FiscalYearId = Session.Current.FiscalYearId,
            };
            detail.ProductId = item.ProductId;
            detail.UnitId = item.UnitId;
            detail.MainUnitId = item.MainUnitId;
            detail.Quantity = item.Quantity;
            detail.UnitPrice = item.UnitPrice;
            detail.DiscountPercent = item.DiscountPercent;
            detail.DiscountAmount = item.DiscountAmount;
            detail.TaxPercent = item.TaxPercent;
            detail.PurchaseCost = item.PurchaseCost;
            detail.PurchaseCostTaxAmount = item.PurchaseCostTaxAmount;
            detail.Description = item.Description;
            // SortIndex is cast down to int for the entity.
            detail.SortIndex = (int)item.SortIndex;
            objInvoiceToSave.InvoiceDetails.Add(detail);
        }

        // The third argument is true when editing an existing invoice.
        var (success, invoiceId, error) = await _invoiceService.SaveInvoiceAsync(objInvoiceToSave, InvoiceType.PurchaseReturn, !_isNew);
        if (!success)
        {
            DialogHelper.ShowError(error ?? MessageStrings.ProcessCouldNotBeCompletedDueToAnError, GeneralStringConstants.Error);
            return false;
        }

        // The returned id is stored so that Delete and Print, which both stop when Id is zero or
        // less, act on the saved invoice.
        objInvoiceToSave.Id = invoiceId;
        if (closeAfterSave)
        {
            this.InvokeSafe(() =>
            {
                DialogResult = DialogResult.OK;
                Close();
            });
        }
        else
        {
            this.InvokeSafe(() => txtInvoiceNo.Text = objInvoiceToSave.DocNo);
        }

        return true;
    }

    private async Task SaveAndNewAsync()
    {
        // A fresh form, id 0, replaces this one only after a successful save.
        if (await SaveAsync(closeAfterSave: false))
            FormFactory.ShowAndClose(FormFactory.CreatePurchaseReturnInvoiceForm(0, true, false), this);
    }

    private async Task DeleteAsync()
    {
        // An unsaved invoice cannot be deleted, and the user must confirm first.
        if (objInvoiceToSave.Id <= 0 || !DialogHelper.ShowQuestion(baseSubToolbar.BtnDelete.Text, GeneralStringConstants.Question)) return;
        var (success, error) = await _invoiceService.DeleteInvoiceAsync(objInvoiceToSave.Id, InvoiceType.PurchaseReturn);
        if (!success)
        {
            DialogHelper.ShowError(error ?? MessageStrings.ProcessCouldNotBeCompletedDueToAnError, GeneralStringConstants.Error);
            return;
        }

        this.InvokeSafe(Close);
    }

    private async Task PrintAsync()
    {
        // Printing needs a saved invoice; the report is fetched by form Name and invoice id.
        if (objInvoiceToSave.Id <= 0) return;
        await ReportPrinter.ShowAsync(() => _reportService.GetReportAsync(Name, objInvoiceToSave.Id), "فاکتور برگشت از خرید");
    }
}
