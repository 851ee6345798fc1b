/*
 * Event handlers and helpers for the purchase invoice form. Button and menu handlers pass their
 * async work to RunSafe along with the form's localized text. Grid events check the aEr, aES and
 * aEp flags before asking g to recalculate. Product picking, row removal and row moves keep the
 * view-model list aEM, the grid aem and the edited invoice aEl's InvoiceDetails in step, and x
 * rebuilds those details from aEM in display order. The save paths call H, then either close the
 * form or hide it, show the print selector and dispose it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.Core.Constants;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.ProductPickers.Forms;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.sp
{

    // فرم فاکتور خرید
    public partial class FrmPurchaseInvoice : BaseForm
    {
        #region رویدادها

        private void h(object sender, EventArgs e)
        {
            I();
        }
        private Task s()
        {
            return A();
        }

        /// <summary>
        /// RunSafe takes a Func&lt;Task&gt; because event handlers must return void. The paired
        /// Task method only forwards to the method that does the work.
        /// </summary>
        private void I(object sender, EventArgs e) => Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(T), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
        private Task T() => i();
        private void i(object sender, EventArgs e) => J();

        private void J(object sender, EventArgs e) => Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(t), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
        private Task t() => j();

        private void j(object sender, EventArgs e) => Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(U), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
        private Task U() => K();

        private void K(object sender, EventArgs e) => Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(u), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
        private Task u() => k();
        private void k(object sender, EventArgs e) => L();

        private void L(object sender, EventArgs e) => Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(V), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
        private Task V() => l();

        private void l(object sender, EventArgs e) => M();

        private void M(object sender, EventArgs e) => m();
        private void m(object sender, EventArgs e)
        {
            // Close is skipped once the form is disposed, because closing a disposed form throws.
            if (!IsDisposed) Close();
        }
        #endregion

        #region عملیات جدول جزئیات

        // ثبت تغییر ردیف در جدول جزئیات
        private void a(object sender, DataGridViewCellEventArgs e)
        {
            // Cell changes are ignored while aEr is set, which the removal and product-adding code
            // raise around their list edits, and also while aES or aEp is set.
            if (aEr) return;
            if (aES) return;
            if (aEp) return;
            // Header cells report index -1. The two checks after this one drop events for cells
            // that no longer exist after rows or columns were removed.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (e.RowIndex >= aem.Rows.Count) return;
            if (e.ColumnIndex >= aem.Columns.Count) return;
            // Only a change in a valid data cell reaches g, through v.
            Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(v), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
        }
        private Task v() => g();

        // اجرای حذف ردیف جزئیات
        private void A(object sender, DataGridViewRowCancelEventArgs e)
        {
            // A delete requested while aEr or aES is set is cancelled, not postponed.
            if (aEr || aES)
            {
                e.Cancel = true;
                return;
            }
            // The uncommitted new row returns without touching Cancel, so the grid's default
            // applies.
            if (e.Row == null || e.Row.IsNewRow) return;
            if (e.Row.DataBoundItem is InvoiceDetailViewModel detail)
            {
                // aEr mutes the cell-change handler while the bound item is removed. The finally
                // clears it even if Remove throws.
                aEr = true;
                try
                {
                    aEm.Remove(detail);
                }
                finally
                {
                    aEr = false;
                }
                // Recalculation starts only after aEr is back to false.
                Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(W), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
                e.Cancel = false;
            }
            else e.Cancel = true;
        }
        private Task W() => g();

        private void N(object sender, EventArgs e) => r();

        /// <summary>
        /// Binding completion calls r unless aES is set, while N calls r every time.
        /// </summary>
        private void A(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (aES) return;
            r();
        }

        // رفتار کلیدهای ویرایش جدول جزئیات
        private void A(object sender, KeyEventArgs e)
        {
            // Only Alt with Up or Down moves rows, and e.Handled is set only when a move is
            // actually started.
            if (!e.Alt) return;
            if (aEp || aEr || aES) return;
            if (aem.CurrentRow == null) return;
            int index = aem.CurrentRow.Index;
            // With three rows and the current row at index 0, Alt+Up does nothing and Alt+Down
            // calls A(0, 1). At index 2 only Alt+Up acts, since 2 is not below aEM.Count - 1 = 2.
            if (e.KeyCode == Keys.Up && index > 0)
            {
                e.Handled = true;
                Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(() => A(index, index - 1)), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
            }
            else if (e.KeyCode == Keys.Down && index < aEM.Count - 1)
            {
                e.Handled = true;
                Belvivex.App.Utilities.Helpers.EventHandlerExtensions.RunSafe(new Func<Task>(() => A(index, index + 1)), Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
            }
        }
        #endregion

        #region بارگیری داده

        // پاک‌سازی جزئیات فاکتور در بارگیری جدید
        private void w()
        {
            // Only the view-model list is cleared. aEl.InvoiceDetails is left as it is.
            aEM.Clear();
        }

        // بارگیری اطلاعات ثبت فاکتور
        private void X()
        {
            // When aEP is true, the inserter and insert date come from the current session and
            // clock. Otherwise they come from the stored invoice, with localized text when the
            // inserting user is missing.
            aef.Text = aEP ? Belvivex.App.Dtos.Session.Current.UserName : (aEl.InsertedByNavigation?.Name ?? Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
            aeF.Text = aEl.UpdatedByNavigation?.Name ?? Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice");
            aeJ.Text = aEP ? DateTimeHelper.ToPersianDate(DateTime.Now) : DateTimeHelper.ToPersianDate(aEl.InsertServerDateTime);
            aeI.Text = aEP ? DateTime.Now.ToString(Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice")) : Convert.ToDateTime(aEl.InsertServerDateTime).ToString(Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
            // When aEP is true there is no update yet, so both update fields show localized text
            // instead of a date.
            aeH.Text = aEP ? Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice") : DateTimeHelper.ToPersianDate(aEl.UpdateServerDateTime);
            aeG.Text = aEP ? Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice") : Convert.ToDateTime(aEl.UpdateServerDateTime).ToString(Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"));
            // The update version is shown in both modes.
            aeE.Text = aEl.UpdateVersion.ToString();
        }
        #endregion

        #region هماهنگی با مدل ترمیمی

        // همگام‌سازی جدول جزئیات با مدل ویرایش
        private void x()
        {
            // The collection is rebuilt from scratch, so its order follows aEM and rows removed
            // from the grid drop out.
            aEl.InvoiceDetails.Clear();
            for (int i = 0; i < aEM.Count; i++)
            {
                InvoiceDetailViewModel row = aEM[i];
                // Reusing OriginalInvoiceDetail keeps the same object for rows seen before. Only
                // rows without one get a new InvoiceDetails.
                InvoiceDetails detail = row.OriginalInvoiceDetail ?? new InvoiceDetails();
                // Company, branch and fiscal year always come from the current session,
                // overwriting the values on reused details.
                detail.CompanyId = Session.Current.CompanyId;
                detail.BranchId = Session.Current.BranchId;
                detail.FiscalYearId = Session.Current.FiscalYearId;
                detail.InvoiceId = aEl.Id;
                detail.ProductId = row.ProductId;
                detail.UnitId = row.UnitId;
                detail.Quantity = row.Quantity;
                detail.UnitPrice = row.UnitPrice;
                detail.Amount = row.Amount;
                detail.DiscountPercent = row.DiscountPercent;
                detail.DiscountAmount = row.DiscountAmount;
                detail.AfterDiscountAmount = row.AfterDiscountAmount;
                detail.TaxPercent = row.TaxPercent;
                detail.TaxAmount = row.TaxAmount;
                detail.TotalAmount = row.TotalAmount;
                detail.PurchaseCost = row.PurchaseCost;
                detail.PurchaseCostTaxAmount = row.PurchaseCostTaxAmount;
                detail.FinalAmount = row.FinalAmount;
                detail.Description = row.Description;
                detail.CalculatedQuantity = row.CalculatedQuantity;
                detail.MainUnitCostPrice = row.MainUnitCostPrice;
                detail.MainUnitId = row.MainUnitId;
                detail.SortIndex = row.SortIndex;
                aEl.InvoiceDetails.Add(detail);
                // Storing the detail back on the row makes the next sync reuse it instead of
                // creating another.
                row.OriginalInvoiceDetail = detail;
            }
        }
        #endregion

        #region انتخاب کالا
        private Task Y() => h();
        private async Task<bool> y()
        {
            FrmSpProductSelector selector = new FrmSpProductSelector(aEN, aEq, AppEnums.InvoiceType.PurchaseReturn);
            // Any dialog result other than OK leaves the invoice untouched and returns false.
            if (await FormDialogHelper.ShowDialogAsync(selector, this) != DialogResult.OK) return false;
            aEr = true;
            try
            {
                // Row numbers continue after the existing rows: with 4 rows, three picked products
                // get 5, 6 and 7.
                long i = aEM.Count + 1;
                foreach (var result in selector.SelectionResults)
                {
                    InvoiceDetails detail = A(result);
                    // Each new detail is added to aEl.InvoiceDetails straight away, and its view
                    // model is then built from it by ConvertToViewModelAsync.
                    aEl.InvoiceDetails.Add(detail);
                    InvoiceDetailViewModel viewModel = await aEn.ConvertToViewModelAsync(detail, i);
                    // Unit name, id, conversion rate and the unit list come from the picker's
                    // result and overwrite what the conversion set.
                    viewModel.UnitName = result.UnitName;
                    viewModel.UnitId = result.UnitId;
                    viewModel.ConversionRate = result.ConversionRate;
                    viewModel.AvailableUnits = result.AvailableUnits.Select(row => new InvoiceUnitItem { UnitId = row.UnitId, UnitName = row.UnitName, ConversionRate = row.ConversionRate }).ToList();
                    aEM.Add(viewModel);
                    i++;
                }
            }
            finally
            {
                // The flag is cleared in finally, so a failed conversion does not leave the
                // cell-change handler muted.
                aEr = false;
            }
            // Totals are recalculated once after the whole batch, not once per row.
            await g();
            return true;
        }
        #endregion

        #region چاپ
        /// <summary>
        /// The report is looked up by this form's Name and the current invoice id.
        /// </summary>
        private Task<FastReport.Report> aA() => aEO.GetReportAsync(Name, aEl.Id);

        private Task aa() => n();

        private Task ab() => O();

        private Task ac() => o();

        private Task aD() => o();
        #endregion

        #region وضعیت حساب
        // پاک‌سازی حساب فاکتور
        private void ad()
        {
            aEz.Text = Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice");
            aeA.Text = Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice");
            // The field and the invoice's PersonFloatAccountId are both zeroed, so they stay in
            // agreement.
            aER = 0L;
            aEl.PersonFloatAccountId = 0L;
        }

        private void A(string text)
        {
            aEZ.Text = text;
        }
        #endregion

        #region ذخیره و خروج
        private Task aE() => P();
        private Task ae() => p();

        private async Task<bool> aF()
        {
            // Only the success flag from H is used here, and the returned id is discarded.
            var (success, _) = await H();
            if (success)
            {
                if (!IsDisposed) Close();
                return true;
            }
            return false;
        }

        private Task af() => Q();

        // ذخیره و چاپ فاکتور
        private async Task<bool> aG()
        {
            var (success, invoiceId) = await H();
            // A failed save or an id of zero or below ends here with false, and nothing is
            // printed.
            if (!success || invoiceId <= 0) return false;
            var report = await aEO.GetReportDataAsync(Name, invoiceId);
            // When there is no report data a message is shown, but true is still returned because
            // the save itself succeeded.
            if (report == null) { CustomMessageBox.Show(Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice")); return true; }
            var printSelector = new FrmPrintSelector(aEO, aEN, Name, Belvivex.App.Localization.AppLanguage.GetForm("sp.FrmPurchaseInvoice"), report, invoiceId);
            // The form is hidden while the print selector runs with no owner. It is then disposed
            // in finally, whether or not the dialog throws.
            Hide();
            try
            {
                await FormDialogHelper.ShowDialogAsync(printSelector, null);
            }
            finally
            {
                if (!IsDisposed) Dispose();
            }
            return true;
        }
        #endregion

        #region محاسبه

        private Task ag() => g();

        // جابه‌جایی سطر فعال پایین
        private Task aH()
        {
            if (aEp || aEr || aES) return Task.CompletedTask;
            if (aem.CurrentRow == null) return Task.CompletedTask;
            int index = aem.CurrentRow.Index;
            // Same bounds as Alt+Down: the last row, at aEM.Count - 1, has nothing below it, and a
            // negative index is rejected too.
            if (index < 0 || index >= aEM.Count - 1) return Task.CompletedTask;
            return A(index, index + 1);
        }

        // جابه‌جایی سطر فعال بالا
        private Task ah()
        {
            if (aEp || aEr || aES) return Task.CompletedTask;
            if (aem.CurrentRow == null) return Task.CompletedTask;
            int index = aem.CurrentRow.Index;
            // Index 0 has no row above it, so moving up starts only at index 1 or more.
            if (index <= 0) return Task.CompletedTask;
            return A(index, index - 1);
        }

        private Task aI() => h();
        #endregion
    }
}
