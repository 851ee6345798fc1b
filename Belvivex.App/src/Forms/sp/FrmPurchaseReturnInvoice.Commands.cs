/*
 * Handles the toolbar buttons and the detail grid of a purchase-return invoice form, fills the
 * header text boxes, and copies grid rows back into invoice detail entities before a save. The
 * click handlers start their async work through EventHandlerExtensions.RunSafe and discard the
 * returned task, so each handler returns at once. Two lists are kept in step: InvoiceDetails holds
 * the grid's view models, and InvoiceMaster.InvoiceDetails holds the entities. The
 * IsProgramaticallyNavigating flag is raised around bulk changes so the grid's change and delete
 * handlers ignore them, and the totals are recomputed once afterwards.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : BaseForm
    {
        #region On Form Load 

        private void CmdSpProductSelector_Click(object sender, EventArgs e)
        {
            CmdSpProductSelector_ClickAsync(sender, e);
        }

        private void CmdSpProductSelector_ClickAsync(object sender, EventArgs e)
        {
            // The task from RunSafe is discarded with "_ =", so the click event is not held up
            // while the selector dialog and the row loading run.
            _ = EventHandlerExtensions.RunSafe(async () => await AddProductsFromSpSelectorAsync());
        }

        private void CmdSave_Click(object sender, EventArgs e)
        {
            CmdSave_ClickAsync(sender, e);
        }

        private void CmdSave_ClickAsync(object sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await SaveAsync());
        }

        private void CmdSaveAndClose_Click(object sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await SaveAndCloseAsync());
        }

        private void CmdSaveAndNew_Click(object sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await SaveAndNewAsync());
        }

        private void CmdPrint_Click(object sender, EventArgs e)
        {
            CmdPrint_ClickAsync(sender, e);
        }

        private void CmdPrint_ClickAsync(object sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(async () => await PrintAsync());
        }

        private void CmdCancel_Click(object sender, EventArgs e)
        {
            // Cancel goes through CmdClose_Click to CmdCancel_ClickAsync, so all it does is close
            // the form.
            CmdClose_Click(sender, e);
        }

        async Task<bool> AddProductsFromSpSelectorAsync()
        {
            using var context = _spFactory.CreateDbContext();
            var selector = new FrmSpProductSelector(_spFactory, _serviceProvider, AppEnums.InvoiceType.PurchaseReturn);

            // If the selector is closed with anything other than OK, the method returns false and
            // no rows are added.
            if (await Belvivex.App.Utilities.Helpers.FormDialogHelper.ShowDialogAsync(selector, this) != DialogResult.OK)
            {
                return false;
            }
            try
            {
                // While this flag is true, CellValueChanged returns early for each added row, so
                // the totals are not recalculated once per product.
                IsProgramaticallyNavigating = true;

                foreach (var product in selector.SelectionResults)
                {
                    var detail = CreateInvoiceDetailFromSelection(product);

                    InvoiceMaster.InvoiceDetails.Add(detail);

                    // The row number is computed before the view model is added, so with 3 rows
                    // already in the grid the new one gets 4.
                    var vm = await _viewModelConverter.ConvertToViewModelAsync(detail, InvoiceDetails.Count + 1);

                    // The selected unit, conversion rate and unit list overwrite whatever the
                    // converter filled in for these fields.
                    vm.UnitName = product.UnitName;
                    vm.UnitId = product.UnitId;
                    vm.ConversionRate = product.ConversionRate;
                    vm.AvailableUnits = product.AvailableUnits
                        .Select(u => new InvoiceUnitItem(u.UnitId, u.Name, u.Conversion))
                        .ToList();

                    InvoiceDetails.Add(vm);
                }
            }
            finally
            {
                // The flag is reset in finally, so an exception from the converter does not leave
                // later user edits ignored.
                IsProgramaticallyNavigating = false;
            }
            // Totals are computed once, after every selected product is in both lists.
            await CalculateInvoiceTotalsAsync();
            return true;
        }

        private void CmdClose_Click(object sender, EventArgs e)
        {
            CmdCancel_ClickAsync(sender, e);
        }
        void CmdCancel_ClickAsync(object? s, EventArgs ak)
        {
            Close();
        }
        #endregion

        #region DataGridView's Methods 

        private void DgvInvoiceDetails_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
            // Edits made by code, during loading, or on a finalized invoice do not trigger a
            // totals recalculation.
            if (IsProgramaticallyNavigating)
                return;

            if (IsLoading)
                return;

            if (IsFinalized)
                return;

            // Header cells report negative indices, and indexes past the current row or column
            // counts are also ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            if (e.RowIndex >= dgvInvoiceDetails.Rows.Count)
                return;

            if (e.ColumnIndex >= dgvInvoiceDetails.Columns.Count)
                return;

            _ = EventHandlerExtensions.RunSafe(async () => await CalculateInvoiceTotalsAsync());
        }

        private void DgvInvoiceDetails_UserDeletingRowAsync(object? sender, DataGridViewRowCancelEventArgs e)
        {
            if (IsProgramaticallyNavigating || IsLoading)
            {
                // Deleting rows is blocked while code is changing the grid or the form is loading.
                e.Cancel = true;
                return;
            }

            // For the grid's placeholder new row, the delete is left to the grid's default
            // handling.
            if (e.Row == null || e.Row.IsNewRow)
                return;

            if (e.Row.DataBoundItem is InvoiceDetailViewModel vm)
            {
                IsProgramaticallyNavigating = true;
                try
                {
                    // The view model is removed from BsInvoiceMaster with the flag raised, so
                    // change events fired by the removal are ignored.
                    BsInvoiceMaster.Remove(vm);
                }
                finally
                {
                    IsProgramaticallyNavigating = false;
                }

                _ = EventHandlerExtensions.RunSafe(async () => await CalculateInvoiceTotalsAsync());
                // The grid's own delete is cancelled, because the row has already been removed
                // through the binding source.
                e.Cancel = true;
            }
            else
            {
                // Rows not bound to an InvoiceDetailViewModel cannot be deleted.
                e.Cancel = true;
            }
        }
        private void FrmPurchaseReturnInvoice_VisibleChanged(object? sender, EventArgs e)
        {
            UpdateRowNumbers();
        }

        private void DgvInvoiceDetails_BindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (IsLoading) return;
            // Row numbers are refreshed after binding, except during loading.
            UpdateRowNumbers();
        }

        void DgvInvoiceDetails_KeyDownASync(object? sender, KeyEventArgs e)
        {
            // Only Alt key combinations are handled here, and only when the invoice is editable
            // and not being loaded or changed by code.
            if (!e.Alt)
                return;
            if (IsProgramaticallyNavigating || IsLoading || IsFinalized)
                return;

            if (dgvInvoiceDetails.CurrentRow == null)
                return;
            var currentIndex = dgvInvoiceDetails.CurrentRow.Index;

            // Alt+Up on the first row and Alt+Down on the last row do nothing, and the keys are
            // then left to the grid. Marking the event handled stops the grid's normal arrow
            // navigation for a move.
            if (e.KeyCode == Keys.Up && currentIndex > 0)
            {
                e.Handled = true;
                _ = EventHandlerExtensions.RunSafe(async () => await MoveRowUpAsync(currentIndex));
            }
            else if (e.KeyCode == Keys.Down && currentIndex < InvoiceDetails.Count - 1)
            {
                e.Handled = true;
                _ = EventHandlerExtensions.RunSafe(async () => await MoveRowDownAsync(currentIndex));
            }

        }
        #endregion

        #region Functions 

        void InitializeNewDocument()
        {
            InvoiceDetails.Clear();
        }
        /// <summary>
        /// New records show today's date, and existing ones show their DocDate. Null text fields
        /// are shown as empty strings.
        /// </summary>
        void SetFormTitle()
        {
            txtDate.Text = NewRecord ? DateTimeHelper.ToPersianDate(DateTime.Now) :
               DateTimeHelper.ToPersianDate(InvoiceMaster.DocDate);
            txtDescription.Text = InvoiceMaster.Description ?? "";
            txtDocNo.Text = InvoiceMaster.DocNo?.ToString() ?? "";
            txtCustomField1.Text = InvoiceMaster.CustomField1 ?? "";
            txtCustomField2.Text = InvoiceMaster.CustomField2 ?? "";
            txtCustomField3.Text = InvoiceMaster.CustomField3 ?? "";
        }
        void SetFormControlsConfig()
        {
            // A new record shows the current session user as its inserter and leaves both update
            // fields blank, since it has no update yet.
            txtInsertBy.Text = NewRecord ? Belvivex.App.Dtos.Session.Current.UserName : (InvoiceMaster.InsertedByNavigation?.Name ?? "");
            txtLastUpdateBy.Text = InvoiceMaster.UpdatedByNavigation?.Name ?? "";
            txtInsertDate.Text = NewRecord ? DateTimeHelper.ToPersianDate(DateTime.Now) :
                    DateTimeHelper.ToPersianDate(InvoiceMaster.InsertServerDateTime);
            txtInsertTime.Text = NewRecord ? DateTime.Now.ToString("HH:mm:ss") :
                   Convert.ToDateTime(InvoiceMaster.InsertServerDateTime).ToString("HH:mm:ss");
            txtLastUpdateDate.Text = NewRecord ? "" :
                    DateTimeHelper.ToPersianDate(InvoiceMaster.UpdateServerDateTime);
            txtLastUpdateTime.Text = NewRecord ? "" :
                    Convert.ToDateTime(InvoiceMaster.UpdateServerDateTime).ToString("HH:mm:ss");
            txtVersion.Text = (InvoiceMaster.UpdateVersion).ToString();
        }

        /// <summary>
        /// Rebuilds the entity list in grid order from the view models, so a reordered or deleted
        /// row is reflected in what gets saved.
        /// </summary>
        void PrepareInvoiceDetails()
        {
            InvoiceMaster.InvoiceDetails.Clear();

            for (int i = 0; i < InvoiceDetails.Count; i++)
            {
                var vm = InvoiceDetails[i];
                // Reusing the view model's original entity lets an existing detail be updated in
                // place; only rows without one get a new entity.
                var d = vm.OriginalInvoiceDetail ?? new InvoiceDetails();

                // Company, branch and fiscal year are taken from the current session for every
                // detail, not from the view model.
                d.CompanyId = Session.Current.CompanyId;
                d.BranchId = Session.Current.BranchId;
                d.FiscalYearId = Session.Current.FiscalYearId;
                d.InvoiceId = InvoiceMaster.Id;
                d.ProductId = vm.ProductId;
                d.UnitId = vm.UnitId;
                d.Quantity = vm.Quantity;
                d.UnitPrice = vm.UnitPrice;
                d.Amount = vm.Amount;
                d.DiscountPercent = vm.DiscountPercent;
                d.DiscountAmount = vm.DiscountAmount;

                d.AfterDiscountAmount = vm.AfterDiscountAmount;
                d.TaxPercent = vm.TaxPercent;
                d.TaxAmount = vm.TaxAmount;
                d.TotalAmount = vm.TotalAmount;
                d.PurchaseCost = vm.PurchaseCost;
                d.PurchaseCostTaxAmount = vm.PurchaseCostTaxAmount;
                d.FinalAmount = vm.FinalAmount;
                d.Description = vm.Description;

                d.CalculatedQuantity = vm.CalculatedQuantity;
                d.MainUnitCostPrice = 0;
                d.MainUnitId = vm.MainUnitId;
                d.SortIndex = vm.SortIndex;

                InvoiceMaster.InvoiceDetails.Add(d);
                // Linking the entity back means a second save in the same session reuses it
                // instead of creating another.
                vm.OriginalInvoiceDetail = d;
            }
        }

        async Task<bool> SaveRecordAndCloseAsync()
        {
            // The form closes only when the first item of SaveRecordLogicAsync's result is true;
            // otherwise it stays open and false is returned.
            if ((await SaveRecordLogicAsync()).Item1)
            {
                Close();
                return true;
            }
            return false;
        }

        async Task<FastReport.Report> GetReportAsync()
        {
            // The report is looked up by this form's Name together with the invoice Id.
            return await _reportService.GetReportAsync(this.Name, InvoiceMaster.Id);
        }

        void SetDocDateText(string date)
        {
            txtDate.Text = date;
        }
        #endregion
    }
}
