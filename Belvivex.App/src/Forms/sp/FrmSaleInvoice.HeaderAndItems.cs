/*
 * Connects the sale invoice form's buttons, grid events and keyboard handling to the form's
 * actions, and moves data between the shared _invoice entity and the screen. Handlers that start
 * async work pass it to EventHandlerExtensions.RunSafe with a Persian label naming the handler,
 * while the others call their action directly. Header and audit fields are filled from _invoice,
 * and SyncInvoiceDetailsToModel rebuilds _invoice.InvoiceDetails from the bound _invoiceDetails
 * view models. The _isUpdatingInvoiceDetail and _isUpdatingModelFromUi flags are shared with the
 * rest of the class so grid events can ignore the form's own changes.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Services.prs;
using Belvivex.App.Services.sp;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels;
using Belvivex.App.ViewModels.Sp;
using static Belvivex.Core.Constants.AppEnums;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleInvoice : BaseForm
    {
        private void btn_AddNewRow_Click(object s, EventArgs al)
        {
            AddNewRow();
        }

        private void btn_SearchPersonAccountCode_Click(object s, EventArgs al)
        {
            // The label is built with nameof, so renaming the handler keeps its error text in
            // step; the other RunSafe handlers below follow the same pattern.
            EventHandlerExtensions.RunSafe(() => SearchPersonCodeAsync(), $@"خطا در متد {nameof(btn_SearchPersonAccountCode_Click)}");
        }

        private void btn_DeleteRow_Click(object s, EventArgs al)
        {
            DeleteSelectedRow();
        }

        private void btn_SearchCustomerName_Click(object s, EventArgs al)
        {
            EventHandlerExtensions.RunSafe(() => SearchCustomerNameAsync(), $@"خطا در متد {nameof(btn_SearchCustomerName_Click)}");
        }

        private void btn_SearchProduct_Click(object s, EventArgs al)
        {
            SearchProduct();
        }

        private void btn_InvoiceSettlements_Click(object s, EventArgs al)
        {
            EventHandlerExtensions.RunSafe(() => OpenInvoiceSettlementsAsync(), $@"خطا در متد {nameof(btn_InvoiceSettlements_Click)}");
        }

        private void btn_Save_Click(object s, EventArgs al)
        {
            EventHandlerExtensions.RunSafe(() => SaveAsync(), $@"خطا در متد {nameof(btn_Save_Click)}");
        }

        private void btn_SearchPersonAccount_Click(object s, EventArgs al)
        {
            SearchPersonAccount();
        }

        private void btn_Print_Click(object s, EventArgs al)
        {
            EventHandlerExtensions.RunSafe(() => PrintAsync(), $@"خطا در متد {nameof(btn_Print_Click)}");
        }

        private void btn_RemoveEmptyRow_Click(object s, EventArgs al)
        {
            RemoveEmptyRow();
        }

        private void btn_ClearItems_Click(object s, EventArgs al)
        {
            ClearItems();
        }

        private void btn_CancelAndClose_Click(object s, EventArgs al)
        {
            Close();
        }

        private void dataGridView_InvoiceItems_CellEndEdit(object s, DataGridViewCellEventArgs al)
        {
            // The original sender and event args are passed on unchanged, so the async handler
            // sees the same row and column indexes the grid reported.
            EventHandlerExtensions.RunSafe(() => dataGridView_InvoiceItems_CellEndEditAsync(s, al), $@"خطا در متد {nameof(dataGridView_InvoiceItems_CellEndEdit)}");
        }

        private void dataGridView_InvoiceItems_UserDeletingRow(object s, DataGridViewRowCancelEventArgs al)
        {
            // While the form is itself changing details or copying UI values into the model, a
            // user delete is cancelled rather than allowed to interleave with that update.
            if (_isUpdatingInvoiceDetail || _isUpdatingModelFromUi)
            {
                al.Cancel = true;
                return;
            }

            // The grid's placeholder new row has no bound item, so returning without setting
            // Cancel leaves it to the grid's default handling.
            if (al.Row == null || al.Row.IsNewRow)
                return;

            if (al.Row.DataBoundItem is InvoiceDetailViewModel viewModel)
            {
                // The flag is raised around Remove so handlers that check it, including this one,
                // ignore the list changes the removal causes; finally clears it even if Remove
                // throws.
                _isUpdatingInvoiceDetail = true;
                try
                {
                    _invoiceDetailsBindingSource.Remove(viewModel);
                }
                finally
                {
                    _isUpdatingInvoiceDetail = false;
                }

                // The refresh runs on a worker thread and is not awaited; the grid's own delete
                // is cancelled because the row has already been removed above.
                _ = Task.Run(RefreshAfterRowDeletedAsync);
                al.Cancel = true;
                return;
            }

            // A row whose bound item is not an InvoiceDetailViewModel is never deleted by the
            // grid.
            al.Cancel = true;
        }

        private void dataGridView_InvoiceItems_RowsChanged(object s, EventArgs al)
        {
            ResetNewRowState();
        }

        private void dataGridView_DataBindingComplete(object s, DataGridViewBindingCompleteEventArgs al)
        {
            // While the model is being filled from the UI, binding completion does not reset the
            // new-row state.
            if (_isUpdatingModelFromUi)
                return;

            ResetNewRowState();
        }

        private void dgvInvoiceItems_KeyDown(object s, KeyEventArgs al)
        {
            EventHandlerExtensions.RunSafe(() => dgvInvoiceItems_KeyDownAsync(s, al), $@"خطا در متد {nameof(dgvInvoiceItems_KeyDown)}");
        }

        private void ClearInvoiceDetails()
        {
            // Only the bound view model list is cleared; _invoice.InvoiceDetails keeps its
            // entities until the next SyncInvoiceDetailsToModel.
            _invoiceDetails.Clear();
        }

        private void LoadInvoiceHeader()
        {
            // A new invoice without header-date editing shows today's date; in every other case
            // the stored DocDate is shown. For example, a new invoice with _allowHeaderDateEdit
            // true shows _invoice.DocDate.
            controlMaskedTextBox_Date.Text = _isNewInvoice && !_allowHeaderDateEdit ? DateTimeHelper.ToPersianDate(DateTime.Now) : DateTimeHelper.ToPersianDate(_invoice.DocDate);
            txt_Description.Text = _invoice.Description ?? string.Empty;
            txt_DocNo.Text = _invoice.DocNo?.ToString() ?? string.Empty;

            txt_CustomField1.Text = _invoice.CustomField1 ?? string.Empty;
            txt_CustomField2.Text = _invoice.CustomField2 ?? string.Empty;
            txt_CustomField3.Text = _invoice.CustomField3 ?? string.Empty;

            customComboBox2YN.SelectedValue = _invoice.SettlementStatusId;

            // The due date box is written only when a due date exists; otherwise it keeps its
            // current text.
            if (_invoice.SettlementDueDate.HasValue)
            {
                controlMaskedTextBox2_Date.Text = DateTimeHelper.ToPersianDate(_invoice.SettlementDueDate.Value);
            }
        }

        private void LoadAuditInfo()
        {
            // A new invoice shows the session's user. An existing one shows the inserting user's
            // name, or UnknownKey when that navigation is null.
            txt_InsertByUserName.Text = _isNewInvoice ? Session.Current.UserName : _invoice.InsertedByNavigation?.Name ?? GlobalConstants.UnknownKey;
            txt_UpdateByUserName.Text = _invoice.UpdatedByNavigation?.Name ?? GlobalConstants.UnknownKey;
            txt_InsertServerDateTime.Text = _isNewInvoice ? DateTimeHelper.ToPersianDate(DateTime.Now) : DateTimeHelper.ToPersianDate(_invoice.InsertServerDateTime);
            txt_InsertServerDateTimeEn.Text = _isNewInvoice ? DateTime.Now.ToString(ApplicationConstants.donetFormat1Y) : Convert.ToDateTime(_invoice.InsertServerDateTime).ToString(ApplicationConstants.donetFormat1Y);
            // A new invoice has no update yet, so both update timestamps show UnknownKey instead
            // of a date.
            txt_UpdateServerDateTime.Text = _isNewInvoice ? GlobalConstants.UnknownKey : DateTimeHelper.ToPersianDate(_invoice.UpdateServerDateTime);
            txt_UpdateServerDateTimeEn.Text = _isNewInvoice ? GlobalConstants.UnknownKey : Convert.ToDateTime(_invoice.UpdateServerDateTime).ToString(ApplicationConstants.donetFormat1Y);
            txt_Version.Text = _invoice.UpdateVersion.ToString();
        }

        private void SyncInvoiceDetailsToModel()
        {
            // The entity list is emptied and rebuilt in the order of _invoiceDetails, so removed
            // rows disappear from the model and SortIndex values are copied as they stand.
            _invoice.InvoiceDetails.Clear();

            for (int i = 0; i < _invoiceDetails.Count; i++)
            {
                InvoiceDetailViewModel ViewModel = _invoiceDetails[i];
                // Reusing OriginalInvoiceDetail keeps an existing row's entity object, and only
                // rows without one get a new InvoiceDetails.
                InvoiceDetails Entity = ViewModel.OriginalInvoiceDetail ?? new InvoiceDetails();
                // Company, branch and fiscal year always come from Session.Current, not from the
                // row or the loaded invoice.
                Entity.CompanyId = Session.Current.CompanyId;
                Entity.BranchId = Session.Current.BranchId;
                Entity.FiscalYearId = Session.Current.FiscalYearId;
                Entity.InvoiceId = _invoice.Id;
                Entity.ProductId = ViewModel.ProductId;
                Entity.UnitId = ViewModel.UnitId;
                Entity.Quantity = ViewModel.Quantity;
                Entity.UnitPrice = ViewModel.UnitPrice;
                Entity.Amount = ViewModel.Amount;
                Entity.DiscountPercent = ViewModel.DiscountPercent;
                Entity.DiscountAmount = ViewModel.DiscountAmount;
                Entity.AfterDiscountAmount = ViewModel.AfterDiscountAmount;
                Entity.TaxPercent = ViewModel.TaxPercent;
                Entity.TaxAmount = ViewModel.TaxAmount;

                Entity.TotalAmount = ViewModel.TotalAmount;
                // Purchase cost, its tax and MainUnitCostPrice are written as zero on every sync,
                // whatever the entity held before.
                Entity.PurchaseCost = 0;
                Entity.PurchaseCostTaxAmount = 0;
                Entity.FinalAmount = ViewModel.FinalAmount;
                Entity.Description = ViewModel.Description;
                Entity.CalculatedQuantity = ViewModel.CalculatedQuantity;
                Entity.MainUnitCostPrice = 0;
                Entity.MainUnitId = ViewModel.MainUnitId;
                Entity.SortIndex = ViewModel.SortIndex;

                _invoice.InvoiceDetails.Add(Entity);

                // Linking the view model to the entity it filled means a second sync updates the
                // same objects instead of creating new ones.
                ViewModel.OriginalInvoiceDetail = Entity;
            }
        }

        private async Task<bool> DeleteCurrentInvoiceAsync()
        {
            try
            {
                (bool success, string error) = await _invoiceApplicationService.DeleteInvoiceAsync(_invoice.Id, InvoiceType.Sale);

                if (success)
                {
                    this.InvokeSafe(() => MessageHelper.ShowInfo("فاکتور فروش حذف شد."));
                    Close();
                    return true;
                }

                this.InvokeSafe(() => MessageHelper.ShowError(error));
                return false;
            }
            catch (Exception ex)
            {
                // An exception is shown to the user and also logged with the invoice Id, and the
                // method returns false instead of rethrowing.
                this.InvokeSafe(() => MessageHelper.ShowError(ex.Message));
                AppLogger.LogError(ex, $@"خطای حذف فاکتور فروش {_invoice.Id}");
                return false;
            }
        }

        private Task<FastReport.Report> GetInvoiceReportAsync()
        {
            // The report is requested by the form's Name and the invoice Id, with the remaining
            // three arguments passed as null.
            return _reportService.GetReportAsync(Name, _invoice.Id, null, null, null);
        }

        private async Task<bool> SelectPersonFloatAccountAsync()
        {
            PersonFloatAccountSelectorDto? selected = await new PersonService(_personFloatAccountApplicationService).SelectPersonFloatAccountAsync();

            // If the selector returns null, nothing on the form or the invoice is changed and
            // false is returned.
            if (selected == null)
                return false;

            txt_PersonFloatName.Text = selected.Name;
            // A null account code is shown as UnknownKey.
            txt_PersonFloatCode.Text = selected.Code ?? GlobalConstants.UnknownKey;
            _personFloatAccountId = selected.Id;
            // The chosen Id is kept both in the form field and on the invoice entity.
            _invoice.PersonFloatAccountId = _personFloatAccountId;

            await UpdateUI();

            // Average cost prices are applied only after UpdateUI has finished for the new
            // account.
            await ApplyAverageCostPriceAsync();

            return true;
        }

        private void SetDocDateText(string value)
        {
            controlMaskedTextBox_Date.Text = value;
        }

        private void SetSettlementDueDateText(string value)
        {
            controlMaskedTextBox2_Date.Text = value;
        }

        private async Task ReloadInvoiceSafeAsync()
        {
            try
            {
                // A failed reload is logged and not rethrown, so the caller carries on and the
                // user sees no message.
                await LoadInvoiceAsync();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, @"بارگیری مجدد اطلاعات فاکتور با خطا مواجه شد.");
            }
        }
    }
}
