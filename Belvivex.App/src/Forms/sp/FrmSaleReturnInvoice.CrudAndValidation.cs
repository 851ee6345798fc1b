/*
 * Runs the sale-return invoice form: button and grid handlers lead into async actions that prepare
 * a blank invoice, save, delete, print, reload a stored invoice into the detail rows, validate,
 * and show totals. The actions share _invoiceId, _header, _partner, _details and the flags
 * _isLoading, _isClosing and _isLoaded. Loading goes LoadCoreAsync → NewAsync → dropdowns, grid
 * setup and status. NewAsync itself runs the control reset, sequence load, partner load, one blank
 * row and totals. A successful save rebuilds the form through LoadCoreAsync and then reloads the
 * saved invoice with LoadInvoiceSequence, so the user ends up looking at the stored record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.UnitSelector;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using TextBox = System.Windows.Forms.TextBox;

namespace Belvivex.App.Forms.sp;
public partial class FrmSaleReturnInvoice : BaseForm
{
    #region Control Handlers

    /// <summary>
    /// Form load hands the whole startup sequence to LoadCoreAsync.
    /// </summary>
    protected override Task OnFormLoadAsync()
    {
        return LoadCoreAsync();
    }

    /// <summary>
    /// Closing only awaits CleanupAsync and does not touch the cancel argument.
    /// </summary>
    protected override Task OnFormClosingAsync(CancelEventArgs e)
    {
        return CleanupAsync();
    }

    private async Task SaveBtn_Click(object? sender, EventArgs e)
    {
        // Clicks that arrive while the form is closing are dropped before the button helper runs.
        if (_isClosing) return;
        await ButtonHelper.RunSingleLockAsync(btnSave, () => SaveActionAsync());
    }

    private async Task DeleteBtn_Click(object? sender, EventArgs e)
    {
        if (_isClosing) return;
        await ButtonHelper.RunSingleLockAsync(btnDelete, () => DeleteActionAsync());
    }

    private async Task ApplyBtn_Click(object? sender, EventArgs e)
    {
        if (_isClosing) return;
        await ButtonHelper.RunSingleLockAsync(btnApply, () => ApplyActionAsync());
    }

    private async Task ResetBtn_Click(object? sender, EventArgs e)
    {
        // The reset prompt comes first, so declining it returns before any button lock is taken.
        if (!DialogHelper.ShowQuestion(ela.jfo.bhk(), ela.jfo.abo())) return;
        await ButtonHelper.RunFullLockAsync(btnReset, () => ResetActionAsync());
    }

    private async Task SendBtn_Click(object? sender, EventArgs e)
    {
        await ButtonHelper.RunFullLockAsync(btnSend, () => SendActionAsync());
    }

    private async Task SummaryDeleteBtn_Click(object? sender, EventArgs e)
    {
        // Clearing every row needs the user's confirmation before the summary panel's delete
        // button is locked.
        if (!DialogHelper.ShowQuestion(ela.jfo.bKa(), ela.jfo.abo())) return;
        await ButtonHelper.RunFullLockAsync(summaryPanel.BtnDelete, () => DeleteAllRowsAsync());
    }

    private Task ShowAccountSelector_Click(object? sender, EventArgs e)
    {
        return ButtonHelper.RunSingleLockAsync(btnSelectAccount, () => ShowPartnerSelectorAsync());
    }

    private Task ShowWarehouseSelector_Click(object? sender, EventArgs e)
    {
        return ButtonHelper.RunSingleLockAsync(btnSelectWarehouse, () => ShowWarehouseSelectorAsync());
    }

    private Task PrintBtn_Click(object? sender, EventArgs e)
    {
        return ButtonHelper.RunSingleLockAsync(btnPrint, () => PrintInvoiceAsync());
    }

    private Task DetAdd_Click(object? sender, EventArgs e)
    {
        AddNewRow();
        return Task.CompletedTask;
    }

    private Task DetDelete_Click(object? sender, EventArgs e)
    {
        DeleteRow();
        return Task.CompletedTask;
    }

    private Task txtWarehouse_TextChangeAsync(object? sender, EventArgs e)
    {
        return HandleWarehouseTextChangeAsync(0);
    }



    /// <summary>
    /// Asynchronous handler for finishing edit of a grid cell (e.g., to handle async unit loading).
    /// </summary>
    private async Task GridDetail_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // Prevent recursion when we programmatically update rows
        if (_isLoading || _isGridBinding) return;

        // Header cells report negative indexes, and out-of-range indexes are rejected before the
        // Rows or Columns indexers are touched.
        if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
        if (e.RowIndex >= gridDetail.Rows.Count) return;
        if (e.ColumnIndex >= gridDetail.Columns.Count) return;
        // Only the unit column opens the unit picker; edits in any other column end here.
        if (gridDetail.Columns[e.ColumnIndex].Name != nameof(InvoiceDetailViewModel.UnitName)) return;
        if (_isClosing) return; // Prevent while closing

        // Get the underlying item for the edited row
        if (gridDetail.Rows[e.RowIndex].DataBoundItem is not InvoiceDetailViewModel item) return;

        // Ensure available units are loaded when the user activates the selector
        if (item.AvailableUnits == null || item.AvailableUnits.Count == 0)
        {
            // Units are fetched lazily, with the default price type from settings, when the row
            // has none cached.
            item.AvailableUnits = await _productUnitService.GetProductUnitsAsync(item.ProductId, AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
        }

        // With zero or one unit there is nothing to switch to, so an info message replaces the
        // picker.
        if (item.AvailableUnits.Count <= 1)
        {
            DialogHelper.ShowInfo("واحد دیگری در دسترس نیست.", "اطلاعات");
            return;
        }

        // Show unit selection dialog
        var selected = UnitSelectorForm.Show(item.AvailableUnits.Select(u => new OrderUnitItem
        {
            Id = u.UnitId,
            UnitId = u.UnitId,
            Name = u.UnitName,
            UnitName = u.UnitName,
            ConversionRate = u.ConversionRate,
            Price = u.Price,
            IsEditable = u.IsEditable
        }).ToList(), item.UnitId, item.ProductName);

        // A null result means the picker was cancelled, and the row stays unchanged.
        if (selected != null)
        {
            // Apply selection and recalc
            _isLoading = true;
            // _isLoading is raised around the property writes so the guard at the top of this
            // handler ignores any edits they trigger; it is always cleared in finally.
            try
            {
                item.UnitId = selected.UnitId;
                item.UnitName = selected.UnitName;
                item.ConversionRate = selected.ConversionRate;

                // Update price if the selected unit has a specific price
                if (selected.Price > 0)
                {
                    // A unit price of zero or less keeps the row's current unit price; for
                    // example, a unit priced 0 changes only the unit and the rate.
                    item.UnitPrice = selected.Price;
                }
            }
            finally
            {
                _isLoading = false;
            }

            // The grid refresh runs after _isLoading is cleared.
            await RefreshGridAsync();
        }
    }

    #endregion

    #region CRUD Operations

    /// <summary>
    /// آماده سازی فرم برای جدید
    /// </summary>
    private async Task NewAsync()
    {
        // Order matters: EnableNewInvoiceControls loads the sale-return type settings and puts the
        // next number in lbEditInvoice. LoadInvoiceSequence later compares stored numbers against
        // that label.
        try
        {
            _invoiceId = 0;
            _invoiceHeaders = InvoiceHeaders.Create(); 
            _details.Clear(); 

            EnableNewInvoiceControls();
            UpdateSaveButtonText();
            // Loading sequence 0 sets _invoiceId back to 0 and returns early when no invoice with
            // that id exists.
            await LoadInvoiceSequence(0);
            await LoadPartner(_header.PartnerId ?? 0);
            // A new invoice always starts with one blank detail row.
            await AddNewRow();
            btnSend.Enabled = false;
            _isClosing = false;
            await CalculateAsync();
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError("خطا در آماده سازی فاکتور جدید: " + ex.Message, "خطا");
        }
    }

    /// <summary>
    /// ذخیره : دکمه
    /// </summary>
    private async Task<bool> SaveActionAsync()
    {
        if (_isClosing) return false;

        // Pending cell edits are committed first, so a value still being typed reaches the bound
        // item before validation reads _details.
        DataGridViewHelper.CommitGridEdit(gridDetail);

        var validationResult = await ValidateInvoiceAsync();
        if (!validationResult.IsValid)
        {
            DialogHelper.ShowError(validationResult.Message, "خطای ثبت");
            return false;
        }

        try
        {
            // Row numbers follow the visible grid order at save time.
            AssignRowNumbers();

            int? requestDraft = null;
            // Only a new invoice gets a draft mode of 0 and a warehouse fallback from the combo;
            // an existing invoice passes null for the draft mode.
            if (_invoiceId == 0)
            {
                if (_header.WarehouseId == 0 && cmbWarehouse.Items.Count > 0)
                {
                    _header.WarehouseId = cmbWarehouse.SelectedValue?.ToInt() ?? 0;
                }
                requestDraft = 0;
            }

            var (success, invoiceId, errors) = await _invoiceService.SaveInvoiceAsync(
                _header,
                _partner,
                _details.ToList(),
                _warehouse,
                _invoiceTypeInfo,
                requestDraftMode: requestDraft);

            // On success, _isLoaded is cleared so the rebuild treats the form as fresh. NewAsync
            // inside LoadCoreAsync resets _invoiceId to 0, and the following
            // LoadInvoiceSequence(invoiceId) puts the saved invoice back on screen.
            if (success)
            {
                btnVoid.Enabled = true;
                btnSend.Enabled = true;

                DialogHelper.ShowInfo("فاکتور ثبت شد.", "ثبت فاکتور");
                _invoiceId = invoiceId;
                _isLoaded = false;

                await LoadCoreAsync();
                await LoadInvoiceSequence(invoiceId);
                UpdateSaveButtonText();
                return true;
            }
            else
            {
                // Service errors are joined one per line in a single dialog.
                DialogHelper.ShowError("خطا در ثبت فاکتور:\n" + string.Join("\n", errors), "خطا");
                return false;
            }
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError("خطای سیستمی:\n" + ex.Message, "خطا");
            return false;
        }
    }

    /// <summary>
    /// حذف : دکمه
    /// </summary>
    private async Task<bool> DeleteActionAsync()
    {
        // Ids of zero or below, and the id 1, are refused before the user is asked to confirm.
        if (_invoiceId <= 0 || _invoiceId == 1)
        {
            DialogHelper.ShowInfo("فاکتور معتبر برای حذف انتخاب نشده است.", "حذف فاکتور");
            return false;
        }

        if (!DialogHelper.ShowQuestion($"آیا از حذف فاکتور با شماره {_invoiceId} مطمئن هستید؟", "حذف فاکتور")) return false;

        try
        {
            var (success, errors) = await _invoiceService.DeleteInvoiceAsync(_invoiceId);

            if (success)
            {
                DialogHelper.ShowInfo($"فاکتور با شماره {_invoiceId} با موفقیت حذف شد.", "حذف فاکتور");
                // After a successful delete the form is rebuilt as a new invoice.
                await LoadCoreAsync();
                return true;
            }
            else
            {
                DialogHelper.ShowError(
                    $"خطا در حذف فاکتور با شماره {_invoiceId}:\n{string.Join("\n", errors)}",
                    "خطای حذف فاکتور"
                );
                return false;
            }
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError($"خطای سیستمی در حذف فاکتور: {ex.Message}", "خطای حذف فاکتور");
            return false;
        }
    }


    /// <summary>
    /// چاپ : دکمه
    /// </summary>
    private async Task PrintInvoiceAsync()
    {
        // Printing needs a nonzero _invoiceId.
        if (_invoiceId == 0)
        {
            DialogHelper.ShowInfo("فاکتور برای چاپ انتخاب نشده است.", "چاپ فاکتور");
            return;
        }

        try
        {
            // The report file is looked up under a Reports folder in the application directory,
            // using the file name from the current settings.
            var reportFilePath = System.IO.Path.Combine(AppSettingsHolder.ApplicationDirectoryPath, "Reports",
                AppSettingsHolder.CurrentSettings.InvoiceReportFileName);
            var connectionString = AppSettingsHolder.GetDbConnectionString();

            var printer = new InvoicePrinter(connectionString, reportFilePath,
                pdfPath: "First file");

            var result = await printer.PrintByInvoiceIdAsync(_invoiceId);

            // A failed print with no message falls back to a generic error text.
            if (!result.Success)
            {
                DialogHelper.ShowError(result.ErrorMessage ?? "خطا در چاپ فاکتور", "خطا");
            }
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError($"خطا در چاپ فاکتور: {ex.Message}", "خطا");
        }
    }


    #endregion

    #region Load & Display

    /// <summary>
    /// بارگیری همه اطلاعات
    /// </summary>
    private async Task LoadCoreAsync()
    {
        // Reentrant calls return at once while a load is in progress, which also keeps cell-edit
        // and nested handlers quiet.
        if (_isLoading) return;

        _isLoading = true;
        try
        {
            await NewAsync();
            SetupDropdowns();
            SetupDataGrid();
            ShowStatus();
        }
        catch (Exception ex)
        {
            DialogHelper.ShowError("خطا در بارگیری فاکتور : " + ex.Message, "خطا");
        }
        finally
        {
            _isLoading = false;
        }

        // _isLoaded is set after the finally block, so it becomes true even when the load caught
        // an exception.
        _isLoaded = true;
    }

    /// <summary>
    /// بارگیری طرف حساب
    /// </summary>
    private async Task LoadPartner(long id)
    {
        // The partner is looked up by id and by the form date, converted from the Shamsi text to a
        // Gregorian date.
        Persons p = await _invoiceService.Persons(id, false, DateTimeholder.ShamsiToMiladi(txtDate.Text));
        _partner = p;

        // When no partner is found, _partner becomes null and the header and text boxes keep their
        // old values.
        if (_partner == null) return;

        _header.PartnerId = _partner.Id;
        _header.PartnerName = _partner.Name;
        // Choosing a person partner clears any float-account link in the header.
        _header.PersonFloatAccountId = 0;

        txtPartnerCode.Text = _partner.Code.NullToEmpty();
        txtPartnerName.Text = _partner.Name.NullToEmpty();
        lblPartnerMobile.Text = "(" + p.Main.MobileNumber.Format() + ")";
        lblPartnerCounty.Text = p.County?.Name.NullToEmpty() ?? "";
    }



    /// <summary>
    /// بارگیری فلوت اکانت
    /// </summary>
    private async Task bindEntity(long id)
    {
        // Only the partner display controls are filled from the float account, through InvokeSafe;
        // _header and _partner are left unchanged.
        FloatAccounts floatAccount = await _invoiceService.GetFloatAccount(id);

        if (floatAccount != null)
        {
            this.InvokeSafe(() =>
            {
                txtPartnerCode.Text = floatAccount.Code ?? "";
                txtPartnerName.Text = floatAccount.Name ?? "";
                lblPartnerMobile.Text = "(" + MobileNumberFormatter.Format(floatAccount.Person.MobileNumber ?? "") + ")";
                lblPartnerCounty.Text = floatAccount.Person.County?.Name ?? "";
            });
        }
    }

    #endregion

    #region Loading

    private async Task LoadInvoiceSequence(long invoiceNumber)
    {
        // _invoiceId is set before the lookup, so it holds the requested id even when no invoice
        // is found.
        _invoiceId = invoiceNumber;

        Invoices? invoice = await _invoiceService.GetInvoiceById(_invoiceId);

        if (invoice == null) return;

        // Draft invoices (RequestDraftMode 1) get header Id 0; others take their stored number.
        _header.Id = invoice.RequestDraftMode == 1 ? 0 : invoice.Number;

        // In edit mode, a stored number at or above the next-number label restarts the form as
        // new; for example, label 120 and number 120 trigger NewAsync.
        if (_header.Id >= lbEditInvoice.Text.ToInt() && rbtnEdit.Checked)
        {
            await NewAsync();
            return;
        }

        _header.WarehouseId = invoice.WarehouseId;

        // A stored warehouse of 0 falls back to the first combo entry and copies its value into
        // the header.
        if (invoice.WarehouseId == 0 && cmbWarehouse.Items.Count > 0)
        {
            cmbWarehouse.SelectedIndex = 0;
            _header.WarehouseId = cmbWarehouse.SelectedValue?.ToInt() ?? 0;
        }
        else
        {
            cmbWarehouse.SelectedValue = invoice.WarehouseId;
        }

        await LoadWarehouseById(_header.WarehouseId);

        _partner = invoice.Partner;
        _header.PartnerId = _partner.Id;
        _header.PartnerName = _partner.Name;

        if (invoice.VoidedInvoiceId != null)
        {
            _header.VoidedInvoiceId = invoice.VoidedInvoiceId;
        }

        txtDate.Text = invoice.Date.MiladiToShamsi()!;
        mskHour.Text = invoice.Date.ToString("HH:mm");
        txtDescription.Text = invoice.Description ?? "";
        btnPrint.Enabled = true;

        // Once an invoice is loaded, the warehouse combo and the batch column are locked against
        // changes.
        if (cmbWarehouse.Items.Count > 0)
        {
            cmbWarehouse.Enabled = false;
        }
        gridDetail.Columns[nameof(InvoiceDetailViewModel.BatchNumber)].ReadOnly = true;
        gridDetail.Columns[nameof(InvoiceDetailViewModel.BatchNumber)].DefaultCellStyle
            .BackColor = Session.CurrentTheme.ReadonlyInputBackgroundColor;

        btnSend.Enabled = false;

        _details.Clear();

        decimal sumQuantity = 0;
        decimal sumTotalDiscount = 0;
        decimal sumTotalPlus = 0;
        decimal sumNetValue = 0;

        // Each stored detail becomes a view-model row. Its unit list is loaded with the price type
        // of the invoice's own type.
        foreach (InvoiceDetails detail in invoice.Details)
        {
            var conversionResult = UnitConversionCalculator.CalculateMaxAvailableBase(detail.StockLevel,
                detail.Product.ConversionFactor);

            var item = InvoiceDetailViewModel.FromInvoiceDetail(detail);

            // When the stock converts to no available base quantity, the row switches to the
            // product's base unit with rate 1.
            if (conversionResult.AvailableBase <= 0)
            {
                item.UnitName = detail.Product.BaseUnit.NameFa;
                item.UnitId = detail.Product.BaseUnitId;
                item.ConversionRate = 1;
            }
            item.AvailableUnits = await _productUnitService.GetProductUnitsAsync(item.ProductId, invoice.InvoiceType.PriceTypeId);

            _details.Add(item);

            sumQuantity += item.Quantity;
            sumTotalDiscount += item.Discount;
            sumTotalPlus += item.Plus;
            sumNetValue += item.Amount;
        }

        // These sums use the global currency format; CalculateAsync later reformats the money
        // labels with the partner's decimals.
        lbSumQuantity.Text = Inputs.NumberFormatter.FormatMoney(sumQuantity, AppSettingsHolder.CurrencyFormat);
        lbSumDiscount.Text = Inputs.NumberFormatter.FormatMoney(sumTotalDiscount, AppSettingsHolder.CurrencyFormat);
        lbSumPlus.Text = Inputs.NumberFormatter.FormatMoney(sumTotalPlus, AppSettingsHolder.CurrencyFormat);
        lbSumNetValue.Text = Inputs.NumberFormatter.FormatMoney(sumNetValue, AppSettingsHolder.CurrencyFormat);
    }

    #endregion

    #region CRUD Operations

    private async Task AddNewRow()
    {
        // A blank row has product 0 and an empty name, and it uses the purchase price type for its
        // price and unit list.
        var newItem = InvoiceDetailViewModel.Create(0, "", 0, AppSettingsHolder.PurchasePriceTypeId);
        newItem.AvailableUnits = await _productUnitService.GetProductUnitsAsync(0, AppSettingsHolder.PurchasePriceTypeId);
        _details.Add(newItem);
    }

    private async Task DeleteRow()
    {
        // The removed item is the one bound to the grid's current row, and the grid is refreshed
        // afterwards.
        InvoiceDetailViewModel currentItem = (InvoiceDetailViewModel)gridDetail.CurrentRow!.DataBoundItem;
        _details.Remove(currentItem);
        await RefreshGridAsync();
    }

    #endregion

    #region Grid & Format

    /// <summary>
    /// اختصاص شماره ردیف به تمام ردیف‌های جدول فاکتور
    /// </summary>
    private void AssignRowNumbers()
    {
        // Numbers are 1-based grid positions. A row not bound to an InvoiceDetailViewModel gets no
        // number but still uses up its position.
        for (int i = 0; i < gridDetail.Rows.Count; i++)
        {
            if (gridDetail.Rows[i].DataBoundItem is InvoiceDetailViewModel item)
            {
                item.RowNumber = i + 1;
            }
        }
    }

    #endregion


    #region Validation

    private async Task<(bool IsValid, string Message)> ValidateInvoiceAsync()
    {
        // Validation works on a snapshot copy of the detail list, together with the current
        // header, partner, warehouse and type settings.
        var context = new ValidationContext
        {
            Header = _header,
            Partner = _partner,
            Details = _details.ToList(),
            Warehouse = _warehouse,
            TypeInfo = _invoiceTypeInfo
        };

        // A true result from the balance check rejects the invoice at once, before any calculator
        // checks run.
        var checkHeader = await _invoiceService.CheckAccountIsBalancePersonIdAsync(DateTime.Now, _header.PartnerId ?? 0);
        if (checkHeader) return (false, "حساب فاقد تراز می باشد");

        var validationResult = _invoiceCalculator.ValidateInvoice(context);

        // For PreSaleReturn with person type 1, or Purchase with person type 2, the ValidateUser
        // result replaces the general result rather than adding to it; other combinations keep the
        // general result.
        switch (_header.InvoiceTypes)
        {
            case InvoiceTypes.PreSaleReturn:
                if (_partner.PersonType?.Id == 1)
                {
                    validationResult = _invoiceCalculator.ValidateUser(context);
                }
                break;
            case InvoiceTypes.Purchase:
                if (_partner.PersonType?.Id == 2)
                {
                    validationResult = _invoiceCalculator.ValidateUser(context);
                }
                break;
        }

        if (!validationResult.IsValid)
        {
            return (false, validationResult.ErrorMessage);
        }

        return (true, "");
    }

    #endregion

    #region Summery Invoice

    /// <summary>
    /// محاسبه فاکتور (میزان کل فاکتور تخفیف و اضافات)
    /// </summary>
    private async Task CalculateAsync()
    {
        // Totals are computed from a copy of the detail rows and the current type settings.
        var calc = _invoiceCalculator.CalculateInvoiceTotals(_details.ToList(), _invoiceTypeInfo);

        // The summary panel labels are updated inside Invoke, which runs the lambda on the form's
        // UI thread.
        this.Invoke(() =>
        {
            summaryPanel.LblDiscount.Text = NumberFormatter.FormatMoney(calc.TotalDiscount, AppSettingsHolder.CurrencyFormat);
            summaryPanel.LblPlus.Text = NumberFormatter.FormatMoney(calc.TotalPlus, AppSettingsHolder.CurrencyFormat);
            summaryPanel.LblQuantity.Text = NumberFormatter.FormatMoney(calc.TotalQuantity,
                AppSettingsHolder.CurrencyFormat);
            summaryPanel.LblNetValue.Text = NumberFormatter.FormatMoney(calc.TotalNetValue, AppSettingsHolder.CurrencyFormat);

            summaryPanel.LblVat.Text = NumberFormatter.FormatMoney(calc.TotalTax, AppSettingsHolder.CurrencyFormat);
        });

        lbSumQuantity.Text = NumberFormatter.FormatMoney(calc.TotalQuantity, AppSettingsHolder.CurrencyFormat);
        // The money labels use the decimal count the service returns for the partner; quantity
        // keeps the currency format.
        var decimals = await _invoiceService.DecimalAllocation(_header.PartnerId ?? 0, false);
        lbSumDiscount.Text = NumberFormatter.FormatMoney(calc.TotalDiscount, decimals);
        lbSumPlus.Text = NumberFormatter.FormatMoney(calc.TotalPlus, decimals);
        lbSumNetValue.Text = NumberFormatter.FormatMoney(calc.TotalNetValue, decimals);

    }

    #endregion
    #region User Interface (UI) Operations

    /// <summary>
    /// آماده سازی فرم برای فاکتور جدید
    /// </summary>
    private void EnableNewInvoiceControls()
    {
        try
        {
            txtReference.Text = "";
            txtNote.Text = "";
            pnlHeader.BackColor = Session.CurrentTheme.BackColor;

            // Settings, prefix and number sequence are those of the sale return type.
            _invoiceTypeInfo = _invoiceService.GetInvoiceTypeSettings(InvoiceTypes.SaleReturn);

            string prefix = _invoiceTypeInfo.InvoicePatterns?.InvoicePrefix ?? "";
            // The next number for the type's prefix becomes both _invoiceId and the lbEditInvoice
            // text. LoadInvoiceSequence compares stored numbers against that label in edit mode.
            _invoiceId = Convert.ToInt32(_invoiceService.GetNextInvoiceNumber(prefix));
            lbEditInvoice.Text = _invoiceId.ToString();
            txtWarehouse.Text = "";
            mskInvoiceNumber.Text = "";

            txtVoidedInvoice.Text = "";
            txtAccountRemark.Text = "";

            txtPartnerCode.ReadOnly = false;
            txtPartnerName.Enabled = true;
            // The date box is filled from the date picker, converted to Shamsi.
            txtDate.Text = DateTimeholder.MiladiToShamsi(dtpDate.Value);

            UpdateMainButtonAvailability();
            UpdateAccountDependentButtons();

            // Visibility follows _isLoaded, so the first load and the rebuild after a save both
            // pass false.
            SetControlsVisibility(_isLoaded);

        }
        catch (Exception ex)
        {
            DialogHelper.ShowError("خطا در آماده سازی فرم فاکتور جدید: " + ex.Message, "خطا");
        }
    }

    /// <summary>
    /// نمایش دکمه ذخیره/اصلاح
    /// </summary>
    private void UpdateSaveButtonText()
    {
        // The caption depends only on whether _invoiceId is zero; UpdateMainButtonAvailability
        // then sets the same caption again.
        btnSave.Text = _invoiceId == 0
            ? ela.jfo.h()
            : ela.jfo.f();

        UpdateMainButtonAvailability();
    }

    /// <summary>
    /// نمایش وضعیت فاکتور
    /// </summary>
    private void ShowStatus()
    {
        // The difference is the detail total minus the type settings' Amount; for example, 500 −
        // 300 = 200.
        decimal difference = _invoiceCalculator.CalculateTotalAmount(_details.ToList()) - _invoiceTypeInfo.Amount;

        this.InvokeSafe(() =>
        {
            Label statusLbl = summaryPanel.LblStatus;

            // The absolute difference is shown with the currency name and one of three texts for
            // above, below or equal to zero.
            statusLbl.Text =
                $"{Math.Abs(difference).ToString(ela.jfo.fF())} {Core.Dtos.AppSettingsHolder.GetCurrencyName()} " +
                $"{(difference > 0 ? ela.jfo.bik() : (difference < 0 ? ela.jfo.biK() : ela.jfo.bij()))}";

            // Only a positive difference gets the danger color; zero and negative differences get
            // the success color.
            summaryPanel.LblStatus.BackColor = difference > 0
                ? Session.CurrentTheme.DangerBackColor
                : Session.CurrentTheme.SuccessBackColor;
        });
    }

    /// <summary>
    /// فعال یا غیر فعال بودن دکمه های اصلی
    /// </summary>
    private void UpdateMainButtonAvailability()
    {
        // Save is always enabled. An id of 0 disables delete, and with a warehouse chosen, void
        // and send follow !_isLoaded while print is enabled. Any other id enables send, delete and
        // print and disables void.
        bool canOperateOnExistingInvoice = _invoiceId != 0;

        btnSave.Enabled = true;

        if (!canOperateOnExistingInvoice)
        {
            btnDelete.Enabled = false;

            if (_header.WarehouseId > 0)
            {
                if (_invoiceId == 1)
                {
                    btnSend.Enabled = false;
                }
                else
                {
                    btnVoid.Enabled = !_isLoaded;
                    btnSend.Enabled = !_isLoaded;
                }
                btnPrint.Enabled = true;
            }
        }
        else
        {
            btnSend.Enabled = true;
            btnVoid.Enabled = false;
            btnDelete.Enabled = true;
            btnPrint.Enabled = true;
        }
        btnSave.Text = _invoiceId == 0 ? ela.jfo.h() : ela.jfo.f();
    }

    /// <summary>
    ///  UI فعال سازی بخش های
    /// </summary>
    private void UpdateAccountDependentButtons()
    {
        // A null PartnerId compares false with > 0, so it counts as no account.
        bool hasAccount = _header.PartnerId > 0;

        // With a partner, the remark and description boxes and the Plus and Discount columns
        // become editable with the edit background; without one they are locked with the read-only
        // background.
        if (hasAccount)
        {
            txtAccountRemark.Enabled = true;
            txtDescription.Enabled = true;

            gridDetail.Columns[nameof(InvoiceDetailViewModel.Plus)].ReadOnly = false;
            gridDetail.Columns[nameof(InvoiceDetailViewModel.Discount)].ReadOnly = false;

            gridDetail.Columns[nameof(InvoiceDetailViewModel.Discount)].DefaultCellStyle.BackColor = Session.CurrentTheme.EditGridColumnBackgroundColor;
            gridDetail.Columns[nameof(InvoiceDetailViewModel.Plus)].DefaultCellStyle.BackColor = Session.CurrentTheme.EditGridColumnBackgroundColor;

        }
        else
        {
            txtAccountRemark.Enabled = false;
            txtDescription.Enabled = false;

            gridDetail.Columns[nameof(InvoiceDetailViewModel.Plus)].ReadOnly = true;
            gridDetail.Columns[nameof(InvoiceDetailViewModel.Discount)].ReadOnly = true;

            gridDetail.Columns[nameof(InvoiceDetailViewModel.Plus)].DefaultCellStyle.BackColor = Session.CurrentTheme.ReadonlyGridColumnBackgroundColor;
            gridDetail.Columns[nameof(InvoiceDetailViewModel.Discount)].DefaultCellStyle.BackColor = Session.CurrentTheme.ReadonlyGridColumnBackgroundColor;
        }
    }

    #endregion

    #region Data Filling
    /// <summary>
    /// برای فراخوانی تمامی کمبوباکس ها
    /// </summary>
    private void SetupDropdowns()
    {
        // The warehouse combo binds to a list copy, showing Name and using Id as SelectedValue,
        // which the save and load paths read back.
        cmbWarehouse.DataSource = _invoiceService.Warehouses().ToList();
        cmbWarehouse.DisplayMember = "Name";
        cmbWarehouse.ValueMember = "Id";
    }
    #endregion
}
