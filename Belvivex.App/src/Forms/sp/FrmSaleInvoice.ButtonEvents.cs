/*
 * Code-behind handlers for the sale invoice form: button clicks, grid mouse and edit events, and
 * the F2 key mostly hand their work to private actions through EventHandlerExtensions.RunSafe,
 * passing an error message with each. The grid aGK is backed by the binding source afK over the
 * view-model list afj. Bulk discount and tax percentages from the DataGridViewPercentAdder are
 * written into every item in afj, after which the grid is refreshed once and aj runs in the
 * background. The flag afN blocks the move buttons and the F2 shortcut.
 */
using System.Drawing;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Properties;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Dtos;
using Belvivex.Core.Data.Models;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleInvoice : BaseForm
    {
        private void ShowInvoiceSettlementPanel()
        {

            // The panel opens only when afo is positive and afn has a positive value; otherwise an
            // error message is shown instead.
            if (afo > 0 && afn != null && afn > 0)
            {
                var frm = FormFactory.CreateInvoiceSettlementPanel(afn.Value, afo);
                frm.Show();
                return;
            }

            DialogHelper.ShowError("فرم مورد نظر باز است!.");
        }

        private void ShowPersonProfileReport()
        {
            // The button is disabled only while the report is being created, because Show is
            // non-modal and returns at once.
            afS.BtnProfileView.Enabled = false;
            if (afJ.PersonFloatAccountId > 0)
            {
                var rpt = new FrmPersonProfileReport(afk, afJ.PersonFloatAccountId);
                rpt.Show();
            }
            else
            {
                CustomMessageBox.Show("ابتدا فاکتور را ثبت نمایید.", "پیغام سیستم");
            }
            afS.BtnProfileView.Enabled = true;
        }

        private void ExportToExcel()
        {
            try
            {

                // Slashes in the Persian date become dashes so the result can be used in a file
                // name.
                string fileName =
                    $"{DateTimeHelper.GetCurrentPersianDate().Replace("/", "-").Trim()}{"_Avn_ProductBatch"}";

                // The second argument carries the .xlsx extension and the third is the same name
                // without it.
                ExcelExportHelper.ExportToExcel(aGK, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError("خطا در ایجاد فایل خروجی Excel: " + ex.Message);
            }
        }

        private void ExportToPdf()
        {
            try
            {

                // The library's global license setting is assigned before any document is
                // generated.
                QuestPDF.Settings.License = LicenseType.Professional;
                // The name joins a fixed Persian prefix, the invoice DocNo, an underscore and the
                // current text of afx.
                string fileName =
                    $"{"گزارش فاکتور فروش ارزش افزوده "}{afJ.DocNo}{"_"}{afx.Text}";

                // خروجی PDF — مثلاً برای گزارش فروش
                QuestPdfExportHelper.ExportToPdf(aGK, fileName, true);
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError("خطا در ایجاد فایل خروجی Pdf: " + ex.Message);
            }
        }

        private void BtnPreChargeInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aE, "خطایی رخ داده است.");
        }

        private void BtnSaveInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aF, "در هنگام ثبت فاکتور خطایی رخ داده است.");
        }

        private void btnEditValue_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aG, "خطا در اعمال بازه.");
        }

        private void TbProductCode_KeyPress(object? sender, KeyPressEventArgs e)
        {
            // A lambda lets the key-press arguments reach the A overload that takes them.
            EventHandlerExtensions.RunSafe(() => A(e), "خطایی رخ داده است.");
        }

        private void PicProductSearchInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ag, "خطایی رخ داده است.");
        }

        private void DataGridDetail_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the row under the cursor; HitTest gives a negative RowIndex
            // over headers or empty space, so nothing changes there.
            if (e.Button == MouseButtons.Right)
            {
                var hit = aGK.HitTest(e.X, e.Y);
                // A row that is already selected is left alone, so an existing multi-row selection
                // survives the right click.
                if (hit.RowIndex >= 0 && !aGK.Rows[hit.RowIndex].Selected)
                {
                    aGK.ClearSelection();
                    aGK.Rows[hit.RowIndex].Selected = true;
                    // Moving CurrentCell makes CurrentRow follow the newly selected row.
                    aGK.CurrentCell = aGK.Rows[hit.RowIndex].Cells[0];
                }
            }
        }

        private void BtnRejectInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aH, "خطایی رخ داده است.");
        }

        private void DgDetailItems_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => A(e), "خطایی رخ داده است.");
        }

        private void BtnCancelInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ah, "خطایی رخ داده است.");
        }

        private void BtnDeleteInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ai, "خطایی رخ داده است.");
        }

        private void BtnExit_Click(object? sender, EventArgs e)
        {
            Close();
        }

        private void PicFiscalDate_Click(object? sender, EventArgs e)
        {
            FrmPersianDatePicker.ShowDatePicker(aGl, a, this, true, 10, DateTimeHelper.GetCurrentPersianDate(),
                FrmPersianDatePicker.DatePickerMode.Default, null);
        }

        private void InitializePercentAdder()
        {
            // The three arrays are matched by index: each column gets the icon and default value
            // at the same position.
            string[] percentColumns = { "header_discount_per", "header_tax_per" };
            string[] defaultValues =
            {
                AppSettingsHolder.CurrentSettings.DefaultDiscountRate.ToString(),
                AppSettingsHolder.CurrentSettings.DefaultVatRate.ToString()
            };
            Image[] icons = { Properties.Resources.Add24x24, Properties.Resources.Add24x24 };

            // The percent callback is ApplyBulkPercentToDetails; the second callback does nothing
            // and returns an already completed task.
            afR = new DataGridViewPercentAdder(aGK, afK, ApplyBulkPercentToDetails, () => Task.CompletedTask);
            afR.EnablePercentColumns(percentColumns, icons, defaultValues);
        }

        /// <summary>
        /// مدیریت اعمال بازه تخفیف و بازه مالیات برای کل جدول جزئیات
        /// </summary>
        private void ApplyBulkPercentToDetails(string columnName, decimal percent)
        {
            // Only the discount column needs the permission check; the tax column is applied
            // without one.
            if (columnName == "header_discount_per" && !Session.PermissionService.Check("TRN_SP_039"))
            {
                DialogHelper.ShowError("شما به مجوز ابزار اعمال بازه دسترسی ندارید.");
                return;
            }

            // afP stays true for the whole loop and is cleared in the finally block even if a
            // setter throws.
            afP = true;
            try
            {
                foreach (var viewModel in afj)
                {
                    if (columnName == "header_discount_per")
                        viewModel.DiscountPercent = percent;
                    else if (columnName == "header_tax_per")
                        viewModel.TaxPercent = percent;
                }
            }
            finally
            {
                afP = false;
            }

            // One ResetBindings call repaints the grid after every item has changed; false
            // refreshes the values without rebuilding the column schema.
            afK.ResetBindings(false);
            // aj is started on the thread pool and not awaited.
            Task.Run(aj);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The null-conditional covers a form that closes before InitializePercentAdder has
            // run.
            afR?.Dispose();
            base.OnFormClosing(e);
        }

        private void BtnPrintTicket_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(aK, "خطایی رخ داده است.");
        }

        private void BtnPrintInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(ak, "خطایی رخ داده است.");
        }

        private void UpdateSortIndexes()
        {
            // SortIndex is 1-based, so three items receive 1, 2 and 3 in list order.
            for (int i = 0; i < afj.Count; i++)
            {
                afj[i].SortIndex = i + 1;
            }
        }

        private void UpdateMoveButtonsState()
        {
            // When afN is set, no row is current, or the list is empty, both buttons are disabled.
            if (afN || aGK.CurrentRow == null || afj.Count == 0)
            {
                if (aGt != null)
                    aGt.Enabled = false;
                if (aGT != null)
                    aGT.Enabled = false;
                return;
            }

            int rowIndex = aGK.CurrentRow.Index;
            // With three items, row 0 disables aGt and enables aGT; row 2 does the reverse; row 1
            // enables both.
            if (aGt != null)
                aGt.Enabled = rowIndex > 0;
            if (aGT != null)
                aGT.Enabled = rowIndex < afj.Count - 1;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F2 is caught at form level before child controls see it; returning true marks the
            // key as handled, and when afN is set it passes through normally.
            if (keyData == Keys.F2 && !afN)
            {
                EventHandlerExtensions.RunSafe(aL, "خطایی رخ داده است.");
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // afr is released only on an explicit Dispose, not from a finalizer.
            if (disposing && afr != null)
            {
                afr.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
