/*
 * Handles the purchase-return invoice form's actions: save then print, save then reopen, delete,
 * and picking a warehouse or person. Each returns true only when the action went through. The save
 * paths call SaveInvoiceAsync and, given a positive id, replace this form with a new form for the
 * saved invoice. The pickers copy the choice into the filter text boxes, the form fields and the
 * shared _invoice model, then reload dependent data.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Services.prs;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using System.Runtime.CompilerServices;
using Belvivex.App.Forms.sp;
using AppEnums = Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : BaseForm
    {
        /// <summary>
        /// Returns true once the save succeeds, even if no report data exists; false means the save
        /// was declined or failed.
        /// </summary>
        private async Task<bool> SaveAndPrintAsync()
        {
            var (confirmed, invoiceId) = await SaveInvoiceAsync();
            // A non-positive id counts as a failed save, even when confirmed is true.
            if (confirmed && invoiceId > 0)
            {
                // ✅ بستن فرم فعلی
                this.Close();

                // ✅ باز کردن فاکتور جدید
                FormFactory
                    .CreatePurchaseReturnInvoiceForm(invoiceId, false, true)
                    .Show();

                // ✅ دریافت اطلاعات چاپ
                var reportData = await _printService.GetReportDataAsync(Name, invoiceId);

                if (reportData == null)
                {
                    CustomMessageBox.Show(CustomMessageBox.NoReportFound);
                    return true;
                }

                // The form's Name is the report key here, the same key used to fetch reportData.
                await FormDialogHelper.ShowDialogAsync(new FrmPrintSelector(_printService, _dbFactory, Name, CustomMessageBox.DefaultCaption, reportData, invoiceId));
                return true;
            }

            return false;
        }

        private async Task<bool> SelectWarehouseAsync()
        {
            // The context is disposed when the method returns, so it only serves the selector
            // call.
            using var context = _dbFactory.CreateDbContext();

            // Only warehouses with IsActive set are offered; a null description shows as an empty
            // extra column.
            var warehouse = await SelectorService.ShowSelectorAsync<Warehouses>(
                context,
                "انتخاب انبار",
                w => w.IsActive,
                w => w.Name,
                w => w.Id.ToString(),
                w => w.Id,
                false,
                new List<ExtraProperty<Warehouses>>
                {
                    new ExtraProperty<Warehouses>
                    {
                        ColumnName = "توضیحات",
                        Expression = w => w.Description ?? ""
                    }
                },
                null);

            // Cancelling leaves the previous warehouse selection and the invoice unchanged.
            if (warehouse == null)
                return false;

            // Shows id and name joined by a colon, e.g. warehouse 3 named Main appears as
            // "3:Main".
            _txtFilterWarehouseSearch.Text = $"{warehouse.Id}:{warehouse.Name}";
            _warehouseId = warehouse.Id;
            _invoice.WarehouseId = _warehouseId;

            // Runs after _invoice.WarehouseId is set, so the handler sees the new warehouse.
            await OnWarehouseChangedAsync();

            return true;
        }

        private async Task<bool> SelectPersonAsync()
        {
            var person = await new PersonService(_dbFactory).SelectPersonFloatAccountAsync();

            if (person == null)
                return false;

            _txtFilterPersonSearch.Text = person.Name;
            _txtFilterPersonCode.Text = person.Code ?? "";
            _persId = person.Id;
            _invoice.PersonFloatAccountId = _persId;

            // Both loads depend on _persId, so they must follow the assignment above.
            await LoadPersonDetailsAsync();
            await LoadPersonBalanceAsync();

            return true;
        }

        private async Task<bool> DeleteCurrentInvoiceAsync()
        {
            try
            {
                // On a false status, the returned message becomes the error text shown below.
                var (status, message) = await _invoiceService.DeleteInvoiceAsync(_invoice.Id, AppEnums.InvoiceType.PurchaseReturn);
                if (status)
                {
                    this.InvokeSafe(() => DialogHelper.ShowInfo("فاکتور با موفقیت حذف شد.", "پیام"));
                    // The form closes only after a successful delete.
                    this.Close();
                    return true;
                }

                this.InvokeSafe(() => DialogHelper.ShowError(message, "خطا"));
                return false;
            }
            catch (Exception ex)
            {
                this.InvokeSafe(() => DialogHelper.ShowError("خطا در حذف فاکتور: " + ex.Message, "خطا"));
                // Only exceptions are logged; a false status from the service is shown but not
                // logged.
                AppLogger.LogError(ex, $"Error deleting invoice {_invoice.Id}");
                return false;
            }
        }

        private async Task<bool> SaveAndReopenAsync(int id)
        {
            var (status, invoiceId) = await SaveInvoiceAsync();
            // Same save check as SaveAndPrintAsync, but this path skips printing.
            if (status && invoiceId > 0)
            {
                // ✅ باز کردن فاکتور جدید
                FormFactory.ShowAndClose(
                    FormFactory.CreatePurchaseReturnInvoiceForm(invoiceId, false, true),
                    this);
                return true;
            }

            return false;
        }
    }
}
