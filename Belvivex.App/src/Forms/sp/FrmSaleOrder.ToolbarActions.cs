using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp;

public partial class FrmSaleOrder : BaseForm
{
    /// <summary>
    /// GU - تغییر واحد سطر
    /// </summary>
    private async Task ChangeRowUnitAsync(DataGridViewCellEventArgs e)
    {
        // Exits while a unit change is being applied, during loading, or on a read-only form, and
        // for any click outside the unit column, so the handler cannot re-enter from its own
        // property changes.
        if(_isChangingUnit||_isLoading|| e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= dgvOrderDetails.Rows.Count || e.ColumnIndex >= dgvOrderDetails.Columns.Count || dgvOrderDetails.Columns[e.ColumnIndex].Name != ela.jfo.BD() || _isReadOnly)
            return;
        if(dgvOrderDetails.Rows[e.RowIndex].DataBoundItem is not OrderDetailViewModel viewModel)
            return;
        if (viewModel.AvailableUnits == null || viewModel.AvailableUnits.Count == 0)
        {
            // Units are fetched only once per row and cached on the view model, priced with the
            // default price type from current settings.
            viewModel.AvailableUnits = await _orderService.GetProductUnitsAsync(viewModel.ProductId, Core.Dtos.AppSettingsHolder.CurrentSettings.DefaultPriceTypeId);
        }
        // With one unit or none there is nothing to choose, so the user is told and the row stays
        // as it was.
        if(viewModel.AvailableUnits.Count <= 1)
        {
            DialogHelper.ShowInfo(ela.jfo.bhl(), ela.jfo.abp());
            return;
        }
        var selectedUnit = UnitSelector.UnitSelectorForm.Show(viewModel.AvailableUnits!, viewModel.UnitId, viewModel.ProductName);
        // Null means the selector was cancelled; the row is left untouched.
        if (selectedUnit == null)
            return;
        // The flag stays set while the row's properties change and is cleared in finally, even if
        // a setter throws.
        _isChangingUnit = true;
        try
        {
            // تغییر واحد
            viewModel.UnitId = selectedUnit.UnitId;
            viewModel.UnitName = selectedUnit.UnitName;
            viewModel.ConversionRate = selectedUnit.ConversionRate;
            
            // تغییر قیمت (فقط اگر قیمت واحد انتخابی بیشتر از صفر باشد)
            if (selectedUnit.Price > 0)
            {
                // A selected unit priced at zero or less keeps the current unit price, so a unit
                // with price 0 never wipes the row's price.
                viewModel.UnitPrice = selectedUnit.Price;
            }
        }
        finally
        {
            _isChangingUnit = false;
        }
        // Reached only when the update above finished without an exception.
        await RecalculateTotals();

    }
    /// <summary>
    /// GU - دکمه حذف سفارش فروش
    /// </summary>
    private async Task BtnDeleteClickAsync()
    {
        if (DialogHelper.ShowQuestion(ela.jfo.bkc(), ela.jfo.abo()))
            await ButtonHelper.RunFullLockAsync(_toolbar.BtnDelete, DeleteAsync);
    }
    /// <summary>
    /// GU - دکمه ذخیره و چاپ فاکتور فروش
    /// </summary>
    private async Task BtnToInvoiceClickAsync()
    {
        await ButtonHelper.RunFullLockAsync(_toolbar.BtnToInvoice, ToInvoiceSafeAsync);
    }
    /// <summary>
    /// GU - تبدیل به فاکتور فروش -
    /// </summary>
    public async Task ToInvoiceAsync(Orders order)
    {
        // ایجاد موجودیت فاکتور و پر کردن فیلدهای هدر از اطلاعات سفارش - بدون ذخیره در دیتابیس
        var invoice = new Invoices
        {
            CompanyId = Session.Current.CompanyId,
            BranchId = Session.Current.BranchId,
            FiscalYearId = Session.Current.FiscalYearId,
            WarehouseId = order.WarehouseId,
            PersonFloatAccountId = order.PersonFloatAccountId,
            Description = order.Description,
            DocDate = DateTime.Now,
            InvoiceTypeId = 1,
            RecordStatusTypeId = 1,
            SettlementStatusId = 1,
            OrderId = order.Id,
        };

        // باز کردن فرم فاکتور
        var invoiceForm = FormFactory.CreateSaleInvoiceForm(0, true, false);
        invoiceForm.Show();
        // ایجاد بدنه خالی برای فاکتور جدید
        await invoiceForm.InitializeFormFromSalesOrderAsync(true);
        //پر کردن هدر مستر از مستر این فرم
        await invoiceForm.SetInvoiceHeaderFromOrderAsync(invoice);
        
        // The header built above is not saved here.
        await FormBtnToInvoice(invoiceForm, order);
    }

    /// <summary>
    /// GU - به روز رسانی پایان فرم و دادن امکانات بعدی
    /// </summary>
    private async Task RefreshFormAsync()
    {
        // The order is reloaded first so the grid, header, totals and buttons below all reflect
        // the fresh data.
        await LoadOrderAsync();
        BindOrderDetails();
        UpdateHeaderControls();
        UpdateTotalsDisplay();
        UpdateButtonsState();
        ApplyGridSettings();
        await LoadLinkedInvoicesAsync();
        SetFormTitle();
    }
    private async Task ConfirmActionClickAsync()
    {
        if (DialogHelper.ShowQuestion(ela.jfo.bhk(), ela.jfo.abo()))
            await ButtonHelper.RunFullLockAsync(_btnConfirmAction, ConfirmedActionAsync);
    }

    /// <summary>
    /// GU - LinkedInvoicesGrid_CellDoubleClick
    /// </summary>
    private async Task OpenLinkedInvoiceAsync()
    {
        await ButtonHelper.RunSingleLockAsync(dgvLinkedInvoices, FormOpenLinkedInvoiceItemAsyncSafe);
    }


    #region Section7: Print SaleOrder Dialog
    public async Task PrintSaleOrderAsync()
    {
        bool success;
        long selectedTemplateId;
        (success, selectedTemplateId) = await SelectPrintTemplateAsync();
        // Stops when selection was cancelled or no template id above zero came back.
        if (!success || selectedTemplateId <= 0) return;

        var data = await _reportService.GetReportDataAsync(ela.jfo.aMQ(), selectedTemplateId, null, null);
        if (data == null)
        {
            CustomMessageBox.Show(ela.jfo.zy());
            return;
        }

        var dialogForm = new FrmPrintSelector(_reportService, _printManager, ela.jfo.aMQ(),ela.jfo.aMq(), data, selectedTemplateId);
        // This form is hidden while the print dialog runs and always disposed afterwards, so it
        // must not be used once printing returns.
        Hide();
        try
        {
            // باز کردن دیالوگ و گرفتن خروجی های کاربر
            await FormDialogHelper.ShowDialogAsync(dialogForm, null);
        }
        finally
        {
            if (!this.IsDisposed)
            {
                this.Dispose(); // مجبوریم داستا آزاد بشه توی فرم اصلی
            }
        }
    }
    #endregion


    #region نوع متد : Sync
    // Async/Await
    // ==================== GU - دکمه جستجو کارت دارویی ====================
    private async Task BtnDrugCardSearchClickAsync()
    {
        await ButtonHelper.RunSingleLockAsync(btnDrugCardSearch, DrugCardSearchAsync);

    }
    #endregion
}
