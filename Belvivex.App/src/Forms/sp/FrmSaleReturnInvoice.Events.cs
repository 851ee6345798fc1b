/*
 * Code-behind handlers for a sale-return invoice form that edits a header object aHU and a list of
 * detail rows aHu. The rows are shown in the grid ahU through the binding list aHV. Most buttons
 * and keys pass a delegate to EventHandlerExtensions.RunSafe with a Persian error caption, so each
 * handler reports its own failures. The flag aHY, when set, makes grid keys, item deletion, the
 * date picker, F2 and the move buttons do nothing. Saving validates the controls, converts the
 * Persian document date to Gregorian and upserts the header with its items, and the form closes
 * only on success.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using System.ComponentModel;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleReturnInvoice : BaseForm
    {
        private void ExportExcel()
        {
            try
            {
                // The current Persian date contains slashes, which would be read as path
                // separators in a file name, so they become dashes before the fixed suffix is
                // appended.
                var defaultFileName = $"{DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim()}برگشتی خرید ";
                // The same base name serves both as the suggested .xlsx file name and as the
                // helper's third argument.
                ExcelExportHelper.ExportToExcel(ahU, defaultFileName + ".xlsx", defaultFileName);
            }
            catch (Exception ex)
            {
                // Any export failure is shown as a dialog rather than thrown, so a failed export
                // never closes the form.
                DialogHelper.ShowError("خطا در ایجاد فایل اکسل : " + ex.Message, "خطا در اکسل");
            }
        }

        private void ExportToPdf()
        {
            try
            {
                // QuestPDF needs its license type set before it generates a document, so it is set
                // here on every export, just ahead of the helper call.
                QuestPDF.Settings.License = LicenseType.Professional;
                // The suggested name combines the header's DocNo with the text of ahh.
                var defaultFileName = $"سند برگشتی {aHU.DocNo}-{ahh.Text}";
                QuestPdfExportHelper.ExportToPdf(ahU, defaultFileName, true);
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError("خطا در ایجاد فایل پی دی اف : " + ex.Message, "خطا در اکسل");
            }
        }

        private static void ShowHelp()
        {
            CustomMessageBox.Show("کلید اینتر: مقایسه اطلاعات\nکلید F5: ثبت یا بروزرسانی", "راهنما");
        }

        private void BtnSaveClient_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aB, "خطا در ثبت اطلاعات");
        }

        private async Task SaveInvoiceAsync()
        {
            // ValidateChildren runs the Validating handlers of the child controls; if any of them
            // cancels, nothing is saved.
            if (!this.ValidateChildren()) return;

            if (!ValidationHelper.ValidateDateFields(ahg, "تاریخ سند"))
            {
                return;
            }

            // DocDate is recomputed from the text box right before saving, so typed edits made
            // without the picker are included.
            aHU.DocDate = DateTimeHelper.ToGregorianDate(ahg.Text);

            // The header and the full item list go to the service in one call; on failure the
            // error is shown and the form stays open for correction.
            var upsertResult = await Globals.InvoiceService.UpsertAsync(aHU, aHu);
            if (upsertResult.IsSucceed == false)
            {
                DialogHelper.ShowError(upsertResult.ErrorMessage, "خطا در ثبت اطلاعات");
                return;
            }
            this.Close();
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aC, "خطا در بهنگام سازی");
        }

        private async Task DeleteInvoiceAsync()
        {
            // An invoice with Id 0 has never been stored, so there is nothing to delete.
            if (aHU.Id == 0) return;

            if (DialogHelper.ShowYesNoQuestion("آیا از حذف این سند مطمئن هستید؟", "سوال حذف") == DialogResult.Yes)
            {
                // Deletion goes ahead only when DownloadDate has no value. Otherwise confirming the
                // dialog leaves the invoice and the form as they are.
                if (aHU.DownloadDate == null)
                {
                    var deleteResult = await Globals.InvoiceService.DeleteAsync(aHU);
                    if (deleteResult.IsSucceed == false)
                    {
                        DialogHelper.ShowError(deleteResult.ErrorMessage, "خطا در حذف");
                        return;
                    }
                    this.Close();
                }
            }
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void PrepareGridPercent()
        {
            string[] names = { "DiscountPercent", "TaxPercent" };
            // The three arrays are aligned by index: DiscountPercent gets the default discount
            // rate and the first icon, and TaxPercent gets the default VAT rate.
            string[] defaults = { AppSettingsHolder.CurrentSettings.DefaultDiscountRate.ToString(), AppSettingsHolder.CurrentSettings.DefaultVatRate.ToString() };
            Image?[] icons = { Properties.Resources.Add24x24, Properties.Resources.Add24x24 };
            // AddPercentToGridValue applies a chosen percent to every row; the second callback is
            // a no-op that returns an already completed task.
            ahB = new DataGridViewPercentAdder(ahU, aHV, AddPercentToGridValue, () => Task.CompletedTask);
            ahB.EnablePercentColumns(names, icons, defaults);
        }

        private void AddPercentToGridValue(string columnName, decimal percentValue)
        {
            // ahA stays true only while the loop writes the values, and the finally block clears
            // it even if a property setter throws.
            ahA = true;
            try
            {
                // Every item gets the same value, whichever row is current, and a column name
                // other than the two known ones changes nothing.
                foreach (var item in aHu)
                {
                    if (columnName == "DiscountPercent")
                    {
                        item.DiscountPercent = percentValue;
                    }
                    else if (columnName == "TaxPercent")
                    {
                        item.TaxPercent = percentValue;
                    }
                }
            }
            finally
            {
                ahA = false;
            }
            // The grid is refreshed once after the whole loop rather than once per item; false
            // means only the values changed, not the item schema.
            aHV.ResetBindings(false);
            EventHandlerExtensions.RunSafe(ag, "خطا در ثبت تغییرات اقلام");
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            ahB?.Dispose();
            base.OnFormClosing(e);
        }

        private void dgvItems_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (aHY) return;
            if (e.KeyChar != (char)Keys.Return) return;
            // Marking the key as handled keeps the grid's default Enter behaviour from also moving
            // the selection.
            e.Handled = true;
            EventHandlerExtensions.RunSafe(ad, "خطا در انتقال به سطر یا ستون بعد");
        }

        private void btnMakerReminder_Click(object sender, EventArgs e)
        {
            if (aHY) return;
            EventHandlerExtensions.RunSafe(aD, "خطا در مقایسه اطلاعات");
        }

        private void txtDocDate_Click(object sender, EventArgs e)
        {
            if (aHY) return;
            // The picker writes the chosen date into ahg, and DocDate is then set again from that
            // text.
            FrmPersianDatePicker.ShowDatePicker(ahg, A, this, true, 10, ahg.Text);
            aHU.DocDate = DateTimeHelper.ToGregorianDate(ahg.Text);
        }

        private void dgvItems_MouseDown(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var hitTest = ahU.HitTest(e.X, e.Y);
                // Clicks on headers give RowIndex -1 and are ignored. A row that is already
                // selected keeps the current multi-selection, so a context action can still cover
                // several rows.
                if (hitTest.RowIndex >= 0 && !ahU.Rows[hitTest.RowIndex].Selected)
                {
                    ahU.ClearSelection();
                    ahU.Rows[hitTest.RowIndex].Selected = true;
                    ahU.CurrentCell = ahU.Rows[hitTest.RowIndex].Cells[0];
                }
            }
        }

        private void dgvItems_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => A(e), "خطای دیتاگرید");
        }

        private async Task TabLoopAsync()
        {
            var cellAddress = new Point(ahU.CurrentCell.ColumnIndex, ahU.CurrentCell.RowIndex);
            // Only the DocumentRowColumnName cell of the last grid row ends the loop. There the
            // row is validated and saved, and focus returns to the first cell. Any other cell just
            // tabs onward.
            if ((cellAddress.X == ahU.Columns[Belvivex.App.Utilities.Constants.AppConstants.DocumentRowColumnName].Index) &&
                (cellAddress.Y == (ahU.Rows.Count - 1)))
            {
                if (!ValidateCurrentGridChangeRow()) return;
                await SaveItemChangesAsync();
                FocusToFirstGridCell();
            }
            else
            {
                // Move to next cell with wrapping
                SendKeys.Send("{TAB}");
            }
        }

        private void btnDeleteItem_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(af, "خطا در حذف قلم فاکتور");
        }

        private async Task DeleteInvoiceItemAsync()
        {
            if (ahU.CurrentRow == null || ahU.CurrentRow.Index < 0) return;
            if (aHY) return;

            var selectedItem = GetSelection<InvoiceDetailViewModel>();
            if (selectedItem == null) return;

            // Rows with Id 0 were never saved, so they skip the service call and are only removed
            // from the list.
            if (selectedItem.Id > 0)
            {
                var result = await this.RunWithWaitAsync(async () =>
                {
                    var deleteResult = await Globals.InvoiceDetailService.DeleteAsync(selectedItem);
                    if (deleteResult.IsSucceed == false)
                    {
                        DialogHelper.ShowError(deleteResult.ErrorMessage, "خطا در حذف قلم فاکتور");
                        return false;
                    }
                    return true;
                }, "در حال حذف قلم از سند...");

                // If the service delete fails, the row stays in the grid.
                if (!result) return;
            }

            aHV.Remove(selectedItem);
            if (aHV.Count == 0)
            {
                // When the last row has been removed, a new blank row is added so the grid never
                // ends up empty.
                aHV.AddNew();
            }
            else if (ahU.CurrentRow.Index > 0)
            {
                // After a removal the current cell moves up one row, unless it is already on the
                // first row.
                ahU.CurrentCell = ahU.Rows[ahU.CurrentRow.Index - 1].Cells[0];
            }
        }

        /// <summary>
        /// Ensures all SortIndex values in the list are sequential (1, 2, 3...)
        /// </summary>
        private void ReindexItems()
        {
            // With four items, whatever their old values, SortIndex becomes 1, 2, 3, 4 in list
            // order.
            for (int i = 0; i < aHu.Count; i++)
            {
                aHu[i].SortIndex = i + 1;
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aH, "خطا در جابجایی بالا");
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ah, "خطا در جابجایی پایین");
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aE, "خطا در انتقال به سطر بعد");
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ae, "خطا در انتقال به سطر قبل");
        }

        private void UpdateMoveButtonsState()
        {
            if (aHY || ahU.CurrentRow == null || aHu.Count == 0)
            {
                if (aIa != null) aIa.Enabled = false;
                if (aIA != null) aIA.Enabled = false;
                return;
            }

            // With three items, index 0 disables aIa and enables aIA. Index 2 enables aIa and
            // disables aIA, so a move can never go past either end.
            int index = ahU.CurrentRow.Index;
            if (aIa != null) aIa.Enabled = index > 0;
            if (aIA != null) aIA.Enabled = index < aHu.Count - 1;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // ProcessCmdKey sees F2 before the focused control does, and returning true stops it
            // from reaching the grid or the editor.
            if (keyData == Keys.F2 && !aHY)
            {
                EventHandlerExtensions.RunSafe(aI, "خطا در حذف قلم فاکتور");
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // ahb is released only on an explicit Dispose, not during finalization; the percent
            // adder ahB is released separately when the form closes.
            if (disposing && (ahb != null))
            {
                ahb.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
