/*
 * Wires the stock document form's buttons, grid events and Alt+arrow keys to its operations, and
 * maps the document between its header controls, the detail list `acb` and the `acB` entity. Most
 * button handlers pass an async method to `EventHandlerExtensions.RunSafe` and discard the
 * returned task. The flags `acI`, `aci` and `acF` act as shared guards, so grid edits and row
 * moves return early while any of them is set. Saving, via `ApplyDetailsToDocument`, rebuilds
 * `acB.StockDocDetails` from `acb` in list order. The save-then-close and save-then-print paths
 * read the (saved, id) result of `h()` before acting.
 */
using FastReport;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Services;
using Belvivex.App.Services.prs;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

#pragma warning disable  // Disables all warnings in this file

namespace Belvivex.App.Forms.stk
{
    public partial class FrmStockDoc : BaseForm
    {
        private Task OnBtnNewClick()
        {
            return a();
        }
        private void OnBtnDeleteClick(object? s, EventArgs ai)
        {
            i();
        }
        private void OnBtnSaveClick(object? s, EventArgs ai)
        {
            // The task from RunSafe is discarded, so the click returns at once and the save runs
            // on without being awaited here.
            _ = EventHandlerExtensions.RunSafe(SaveAsync);
        }
        private Task SaveAsync()
        {
            return J();
        }
        private void OnBtnNewHeaderClick(object? s, EventArgs ai)
        {
            j();
        }
        private void OnBtnSaveHeaderClick(object? s, EventArgs ai)
        {
            _ = EventHandlerExtensions.RunSafe(SaveHeaderAsync);
        }
        private Task SaveHeaderAsync()
        {
            return K();
        }
        private void OnBtnWaterClick(object? s, EventArgs ai)
        {
            _ = EventHandlerExtensions.RunSafe(WaterAsync);
        }
        private Task WaterAsync()
        {
            return k();
        }
        private void OnBtnPrintClick(object? s, EventArgs ai)
        {
            _ = EventHandlerExtensions.RunSafe(PrintAsync);
        }
        private Task PrintAsync()
        {
            return L();
        }
        private void OnBtnCloseClick(object? s, EventArgs ai)
        {
            l();
        }
        private void OnBtnExitClick(object? s, EventArgs ai)
        {
            M();
        }
        private void OnBtnCancelClick(object? s, EventArgs ai)
        {
            m();
        }
        private void OnBtnCloseFormClick(object? s, EventArgs ai)
        {
            // Calling Close on a form that is already disposed would throw, so the check comes
            // first.
            if (!IsDisposed)
            {
                Close();
            }
        }
        private void OnDataGridViewCellDoubleClick(object? s, DataGridViewCellEventArgs ai)
        {
            if (acI)
                return;

            if (aci)
                return;
            if (acF)
                return;

            // A RowIndex or ColumnIndex of -1 means a header cell was double-clicked, so that case
            // is ignored.
            if (ai.RowIndex < 0 || ai.ColumnIndex < 0)
                return;

            // These bounds checks drop events whose indexes no longer match the grid, for example
            // after rows were removed.
            if (ai.RowIndex >= aDC.Rows.Count)
                return;
            if (ai.ColumnIndex >= aDC.Columns.Count)
                return;

            _ = EventHandlerExtensions.RunSafe(OnCellDoubleClickAsync);
        }

        private async Task OnCellDoubleClickAsync()
        {
        }
        private void OnDataGridViewUserDeletingRow(object? s, DataGridViewRowCancelEventArgs ai)
        {
            // Deletion is refused outright while either guard flag is set.
            if (acI || aci)
            {
                ai.Cancel = true;
                return;
            }

            // Rows with no bound StockDetailViewModel, such as a new-row placeholder, are not
            // deleted.
            var viewModel = ai.Row?.DataBoundItem as StockDetailViewModel;
            if (viewModel == null)
            {
                ai.Cancel = true;
                return;
            }

            // `acI` stays true for the removal, so handlers here that check it, such as
            // double-click, key-down and the row moves, return early meanwhile.
            acI = true;
            try
            {
                acC.Remove(viewModel);
            }
            finally
            {
                acI = false;
            }

            _ = EventHandlerExtensions.RunSafe(OnRowDeletedAsync);
            // The grid's own deletion is always cancelled, because the item has already left the
            // bound list through `acC`.
            ai.Cancel = true;
        }
        private Task OnRowDeletedAsync()
        {
            return H();
        }

        private void OnDataGridViewRowsAdded(object? s, EventArgs ai)
        {
            // `this.` is needed because the parameter `s` hides the method `s()`.
            this.s();

        }

        private void OnDataGridViewBindingComplete(object? s, DataGridViewBindingCompleteEventArgs ai)
        {
            if (aci)
                return;
            this.s();
        }

        private void OnFormKeyDown(object? s, KeyEventArgs ai)
        {
            if (!ai.Alt)
                return;
            // Alt+arrow moves are ignored while any guard flag is set, like the toolbar move
            // methods below.
            if (acF || acI || aci)
                return;
            if (aDC.CurrentRow == null)
                return;

            int selIndex = aDC.CurrentRow.Index;

            // Up needs a row above it, and Down checks against `acb.Count`, not the grid's row
            // count. With 5 items, Down at index 4 is ignored.
            if (ai.KeyCode == Keys.Up && selIndex > 0)
            {
                // Handled is set only when a move starts, so other Alt combinations still reach
                // the form.
                ai.Handled = true;
                _ = EventHandlerExtensions.RunSafe(() => A(selIndex, selIndex - 1));
            }
            else if (ai.KeyCode == Keys.Down && selIndex < acb.Count - 1)
            {
                ai.Handled = true;
                _ = EventHandlerExtensions.RunSafe(() => A(selIndex, selIndex + 1));
            }
        }

        // ═══════════════════════════════════════════════
        // INITIALIZATION
        // ═══════════════════════════════════════════════


        private void ClearDetailList()
        {
            acb.Clear();
        }


        private void InitializeControls()
        {
            // `ace` selects the new-document branch: today's date is shown instead of the stored
            // DocDate.
            aco.Text = ace
                ? DateTimeHelper.ToPersianDate(DateTime.Now)
                : DateTimeHelper.ToPersianDate(acB.DocDate);

            acS.Text = acB.Description ?? string.Empty;
            acs.Text = acB.DocNo?.ToString() ?? string.Empty;

            aDE.Text = acB.CustomField1 ?? string.Empty;
            aDD.Text = acB.CustomField2 ?? string.Empty;
            aDF.Text = acB.CustomField3 ?? string.Empty;

            r();
        }

        private void FillHeaderControls()
        {
            // For a new document the current session user is shown as inserter, and the update
            // date and time fields stay empty.
            acV.Text = ace ? Session.Current.UserName : acB.InsertedByNavigation?.Name ?? "";
            acu.Text = acB.UpdatedByNavigation?.Name ?? "";

            acy.Text = ace
                ? DateTimeHelper.ToPersianDate(DateTime.Now)
                : DateTimeHelper.ToPersianDate(acB.InsertServerDateTime);

            acx.Text = ace
                ? DateTime.Now.ToString(AppConstants.TimeFormat)
                : Convert.ToDateTime(acB.InsertServerDateTime).ToString(AppConstants.TimeFormat);

            acw.Text = ace
                ? string.Empty
                : DateTimeHelper.ToPersianDate(acB.UpdateServerDateTime);

            acv.Text = ace
                ? string.Empty
                : Convert.ToDateTime(acB.UpdateServerDateTime).ToString(AppConstants.TimeFormat);

            act.Text = acB.UpdateVersion.ToString();
        }

        private void ApplyDetailsToDocument()
        {
            // The collection is cleared and refilled in `acb` order, so removed rows drop out and
            // the saved order follows the grid.
            acB.StockDocDetails.Clear();
            for (int index = 0; index < acb.Count; index++)
            {
                var item = acb[index];
                // An existing detail object is reused when the row has one, and only rows without
                // one get a new instance.
                var detail = item.OriginalStockDocDetail ?? new StockDocDetails();
                detail.CompanyId = Session.Current.CompanyId;
                detail.BranchId = Session.Current.BranchId;
                detail.FiscalYearId = Session.Current.FiscalYearId;
                detail.StockDocId = acB.Id;
                detail.ProductId = item.ProductId;
                detail.UnitId = item.UnitId;
                detail.MainUnitId = item.MainUnitId;
                detail.Description = item.Description;

                decimal quantity = item.GetQuantityForFlowType();
                // A rate of zero or below is treated as 1, which avoids dividing by zero. For
                // quantity 3, rate 12 and unit cost 24: total 72, main-unit cost 2, calculated
                // quantity 36.
                decimal conversionRate = item.ConversionRate > 0m ? item.ConversionRate : 1m;
                decimal unitCost = item.UnitCost;
                decimal totalCost = quantity * unitCost;

                detail.UnitCostPrice = unitCost;
                detail.MainUnitCostPrice = unitCost / conversionRate;

                // `acG` 1 fills only the input side and 2 only the output side. Any other value
                // leaves the quantities and TotalCostPrice as the detail already held them.
                if (acG == 1)
                {
                    detail.InputQuantity = quantity;
                    detail.CalculatedInputQuantity = quantity * conversionRate;
                    detail.OutputQuantity = 0m;
                    detail.CalculatedOutputQuantity = 0m;
                    detail.TotalCostPrice = totalCost;
                }
                else if (acG == 2)
                {
                    detail.InputQuantity = 0m;
                    detail.CalculatedInputQuantity = 0m;
                    detail.OutputQuantity = quantity;
                    detail.CalculatedOutputQuantity = quantity * conversionRate;
                    detail.TotalCostPrice = totalCost;
                }

                acB.StockDocDetails.Add(detail);
                // Storing the detail back on the row means the next call reuses this instance and
                // does not create a new one.
                item.OriginalStockDocDetail = detail;
            }
        }

        private Task DeferredAction1Async()
        {
            return I();
        }

        private Task<Report> LoadReportAsync()
        {
            // The report is looked up by the form's Name and the current document Id.
            return acd.GetReportAsync(Name, acB.Id, null, null, null);
        }

        private Task DeferredAction2Async()
        {
            return N();
        }

        private Task DeferredAction3Async()
        {
            return n();
        }

        private Task DeferredAction4Async()
        {
            return O();
        }

        private async Task<bool> SelectFloatAccountAsync()
        {
            var account = await new PersonService(acc).SelectPersonFloatAccountAsync();
            // A null result returns false and leaves the account fields and `acH` unchanged.
            if (account == null)
                return false;

            acp.Text = account.Name;
            acP.Text = account.Code ?? "";
            acH = account.Id;
            acB.PersonFloatAccountId = acH;

            // F and G run one after the other, only after the new account Id is on the document.
            await F();
            await G();
            return true;
        }

        private Task DeferredAction5Async()
        {
            return o();
        }

        private Task DeferredAction6Async()
        {
            return o();
        }

        private void SetDocumentDateText(string value)
        {
            aco.Text = value;
        }

        private Task DeferredAction7Async()
        {
            return P();
        }

        private Task DeferredAction8Async()
        {
            return p();
        }

        private async Task<bool> SaveAndCloseAsync()
        {
            // Item1 of `h()`'s result tells whether the save succeeded. The form closes only then,
            // and true is returned even if it was already disposed.
            var result = await h();
            if (result.Item1)
            {
                if (!IsDisposed)
                {
                    Close();
                }
                return true;
            }
            return false;
        }

        private Task DeferredAction9Async()
        {
            return Q();
        }

        private async Task<bool> SaveAndPrintAsync()
        {
            var (saved, documentId) = await h();
            // Printing needs a successful save and a positive document Id. Otherwise false is
            // returned and nothing is shown.
            if (!saved || documentId <= 0)
                return false;

            var reportData = await acd.GetReportDataAsync(Name, documentId, null, null);
            if (reportData == null)
            {
                CustomMessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // True is still returned here, since the save succeeded and only the report data
                // was missing.
                return true;
            }

            var printSelector = new FrmPrintSelector(acd, acc, Name, "", reportData, documentId);
            // The form is hidden while the print selector is open and disposed in the finally
            // block, even if the dialog throws, so it never reappears.
            Hide();
            try
            {
                await FormDialogHelper.ShowDialogAsync(printSelector, null);
            }
            finally
            {
                if (!IsDisposed)
                {
                    Dispose();
                }
            }
            return true;
        }

        private void ResetDetailBindings()
        {
            acC.ResetBindings(false);
        }

        private void UpdateTotalCostDisplay()
        {
            // Details with a null TotalCostPrice count as zero in the sum.
            decimal total = acB.StockDocDetails.Sum(d => d.TotalCostPrice ?? 0m);
            var control = Controls.Find("", true).FirstOrDefault();
            // A TextBox match takes precedence. A Label is used only if the found control is not a
            // TextBox, and any other control is left alone.
            if (control is TextBox textBox)
            {
                textBox.Text = total.ToString("");
                return;
            }
            if (control is Label label)
            {
                label.Text = total.ToString("");
            }
        }

        // ═══════════════════════════════════════════════
        // MOVE ROWS
        // ═══════════════════════════════════════════════
        private async Task MoveDetailRowUpAsync()
        {
            // Same guards as the Alt+Up key path, so toolbar and keyboard moves behave alike.
            if (acF || acI || aci)
                return;
            if (aDC.CurrentRow == null)
                return;

            int index = aDC.CurrentRow.Index;
            if (index <= 0)
                return;

            await A(index, index - 1);
        }

        private async Task MoveDetailRowDownAsync()
        {
            if (acF || acI || aci)
                return;
            if (aDC.CurrentRow == null)
                return;

            int index = aDC.CurrentRow.Index;
            // The last row (index Count-1) cannot move down, and neither can a negative index.
            if (index < 0 || index >= acb.Count - 1)
                return;

            await A(index, index + 1);
        }

        private Task DeferredAction10Async()
        {
            return I();
        }
    }
}
