/*
 * Async actions of the sale order form: copying order lines into an invoice form, deleting the
 * current order, opening another order chosen from a list, applying the default person float
 * account, initializing the form and saving. Each UI update goes through InvokeSafe, and data
 * comes from _unitService, _dao and PersonService.
 */
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.prs;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities;
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleOrder : BaseForm
    {
        #region Async Actions

        /// <summary>
        /// Copies the order's lines into invoiceForm in stored SortIndex order but renumbers them
        /// from 1, so stored indexes 3, 7, 9 become 1, 2, 3. Any exception is logged and shown, not
        /// rethrown, so the caller cannot tell success from failure.
        /// </summary>
        private async Task FillEditingData(Orders order, FrmSaleInvoice invoiceForm)
        {
            try
            {
                List<InvoiceDetailViewModel> details = [];
                long sortIndex = 1;
                foreach (OrderDetails od in order.OrderDetails.OrderBy(od => od.SortIndex))
                {
                    // Awaited once per line, so an order with N lines makes N sequential
                    // conversion-rate lookups.
                    decimal convRate =
                        await _unitService.GetConversionRateAsync(od.ProductId, od.UnitId, od.MainUnitId);

                    InvoiceDetailViewModel detailViewModel = new InvoiceDetailViewModel
                    {
                        SortIndex = sortIndex++,
                        ProductId = od.ProductId,
                        ProductName = od.Product?.Name ?? "",
                        UnitId = od.UnitId,
                        UnitName = od.Unit?.Name ?? "",
                        MainUnitId = od.MainUnitId,
                        ConversionRate = convRate,
                        Quantity = od.Quantity,
                        UnitPrice = od.UnitPrice,
                        DiscountPercent = od.DiscountPercent ?? 0, // مستقیماً از مدل
                        TaxPercent = od.TaxPercent ?? 0,
                        Description = od.Description ?? "",
                        PurchaseCost = decimal.Zero,
                        PurchaseCostTaxAmount = decimal.Zero
                    };
                    details.Add(detailViewModel);
                }

                // An order with no lines leaves the invoice form untouched.
                if (details.Any())
                    await invoiceForm.AddInvoiceDetailItemsAsync(details);
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "خطا در بارگذاری جزئیات سفارش");
                CustomMessageBox.Show("بارگذاری اطلاعات با خطا: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the loaded order by _orders.Id. A false result from the DAO is reported as
        /// record not found, and an exception is shown, logged and turned into false.
        /// </summary>
        protected override async Task<bool> DeleteAsync()
        {
            try
            {
                bool result = await _dao.DeleteSaleOrderAsync(_orders.Id);
                if (result)
                {
                    this.InvokeSafe(() => DialogHelper.ShowInfo("رکورد مورد نظر با موفقیت حذف شد.", "پیام"));
                    // The form closes only after a successful delete and only once the success
                    // message has been shown.
                    Close();
                    return true;
                }
                else
                {
                    this.InvokeSafe(() => DialogHelper.ShowError("حذف با خطا انجام شد: رکورد پیدا نشد.", "خطا"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.InvokeSafe(() => DialogHelper.ShowError("حذف با خطا انجام شد: " + ex.Message, "خطا"));
                AppLogger.LogError(ex, $"در حال حذف رکورد فاکتور فروش با - {_orders.Id}");
                return false;
            }
        }

        private async Task<bool> OpenOrderFromListAsync()
        {
            (bool selected, long orderId) = await SelectOrderFromListAsync();
            // Only a confirmed selection with a positive id opens the new form, which is handed to
            // FormFactory.ShowAndClose together with this form.
            if (selected && orderId > 0)
            {
                FormFactory.ShowAndClose(FormFactory.CreateSaleOrderForm(orderId, false, true), this);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Nothing changes when no default float account exists.
        /// </summary>
        private async Task GetDefaultPerson()
        {
            var person = await new PersonService(dbLogs).GetDefaultPersonFloatAccountAsync();
            if (person != null)
            {
                // Set on both the form and _orders, so the loaded person is used by later balance
                // and save steps.
                CurrentPersonFloatAccountId = person.Id;
                _orders.PersonFloatAccountId = person.Id;

                this.InvokeSafe(() =>
                {
                    txtPersonFloatAccountCode.Text = person.Code ?? "";
                    txtPersonFloatAccountName.Text = person.Name ?? "";
                    txtPersonFloatAccountPhone.Text = "تلفن: " + MobileNumberFormatter.Format(person.MobileNumber ?? "") + "تلفن: ";
                    txtPersonCountyName.Text = person.CountyName ?? "";
                });

                await SetBalanceAsync();
            }
        }

        /// <summary>
        /// First clears inputs, then loads the initial data. In edit mode it stops there, so the
        /// default person cannot overwrite the order's own person.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            this.InvokeSafe(ClearInputs);
            await LoadInitialDataAsync();

            if (_isEditMode)
                return;

            await GetDefaultPerson();
            await SetBalanceAsync();
        }

        private async Task SaveWithLockAsync()
        {
            // Read-only forms never save.
            if (_isReadOnly)
                return;

            // Saving runs inside ButtonHelper.RunSingleLockAsync, which is tied to btnSave.
            await ButtonHelper.RunSingleLockAsync(btnSave, SaveFormAsync);
        }

        #endregion
    }
}
