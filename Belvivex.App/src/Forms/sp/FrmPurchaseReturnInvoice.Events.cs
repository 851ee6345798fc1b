/*
 * Handles the user actions of a purchase-return invoice form. The grid afC can be exported to
 * Excel or PDF, and the invoice aFB is saved inside a unit-of-work transaction. Buttons, key
 * presses and grid edits start async workers through EventHandlerExtensions.RunSafe. The item list
 * aFb is bound to the grid through aFC, so bulk percent edits and row moves change aFb, refresh
 * the binding and then recalculate totals. When aFF is set, saving only exports a PDF and closes,
 * and code entry, date picking, F2 and the move buttons are blocked.
 */
using System.ComponentModel;
using Belvivex.App.Controls;
using Belvivex.App.Extensions;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.ViewModels.Sp;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmPurchaseReturnInvoice : Common.BaseForm
    {
        #region Events

        private void ExportToExcel()
        {
            try
            {
                // The file name is the current Persian date with its colons removed, so it is
                // valid on Windows, followed by a fixed label. The same text is also passed as the
                // sheet title.
                string fileName = DateTimeHelper.GetCurrentPersianDate().Replace(":", "").Trim() + " برگشت از خرید ";
                ExcelExportHelper.ExportToExcel(afC, fileName + ".xlsx", fileName);
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError("خطا در خروجی گرفتن اکسل: " + ex.Message, LanguageStrings.ErroR);
            }
        }

        private void ExportToPdf()
        {
            try
            {
                // The QuestPDF license is set globally on every export, just before the helper
                // renders the grid.
                QuestPDF.Settings.License = LicenseType.Professional;
                // The default PDF name combines the invoice's DocNo with the date text shown in
                // aFp.
                string defaultFileName = "فاکتور شماره " + aFB.DocNo + " به تاریخ " + aFp.Text;
                QuestPdfExportHelper.ExportToPdf(afC, defaultFileName, true);
            }
            catch (Exception ex)
            {
                DialogHelper.ShowError("خطا در خروجی گرفتن PDF: " + ex.Message, LanguageStrings.ErroR);
            }
        }

        private static void ShowPrintPending()
        {
            CustomMessageBox.Show("بعدا ساخته میشود", "چاپ");
        }

        /// <summary>
        /// The click only starts SaveChangesAsync through RunSafe and passes the handler's name as
        /// a label, so the event itself stays synchronous.
        /// </summary>
        private void btnSave_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SaveChangesAsync, nameof(btnSave_Click));
        }

        private async Task SaveChangesAsync()
        {
            // With aFF set, nothing is written to the database. The form data goes to PDF and the
            // dialog closes as OK.
            if (aFF)
            {
                await ExportFormDataToPdfAsync();
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            if (DialogHelper.ShowConfirmation(LanguageStrings.DoYouWantToSaveChanges, LanguageStrings.Confirmation) == DialogResult.Yes)
            {
                try
                {
                    // The transaction is opened before PrepareInvoiceForSaveAsync, so any writes
                    // made while preparing are covered by the same commit or rollback.
                    await _unitOfWork.BeginTransactionAsync();
                    await PrepareInvoiceForSaveAsync();

                    // Audit details are set after preparation and before the entity is added, so
                    // the stored row carries them.
                    EntityBaseAudit.SetAddAuditDetails(aFB);

                    await _unitOfWork.Repository<Invoices>().AddEntityAsync(aFB);

                    if (await _unitOfWork.SaveChangesAsync())
                    {
                        await _unitOfWork.CommitTransactionAsync();
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        // When SaveChangesAsync reports false, the transaction is rolled back
                        // and the form stays open.
                        await _unitOfWork.RollbackTransactionAsync();
                    }
                }
                catch
                {
                    // On any exception the transaction is rolled back and the exception is
                    // rethrown unchanged to the caller.
                    await _unitOfWork.RollbackTransactionAsync();
                    throw;
                }
            }
        }

        private void btnSelectSupplier_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectSupplierAsync, nameof(btnSelectSupplier_Click));
        }

        private void btnSelectInvoice_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectInvoiceAsync, nameof(btnSelectInvoice_Click));
        }

        private void txtCode_KeyPress(object? sender, KeyPressEventArgs e)
        {
            // With aFF set, key presses in the code box are ignored entirely.
            if (aFF)
                return;

            // Enter starts the code search. Marking it handled stops the default Enter processing
            // of the text box.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                EventHandlerExtensions.RunSafe(SearchByCodeAsync, nameof(txtCode_KeyPress));
            }
        }

        private void txtDate_Click(object? sender, EventArgs e)
        {
            if (aFF)
                return;

            FrmPersianDatePicker.ShowDatePicker(aFo, OnDateSelected, this, true, 10, aFo.Text, FrmPersianDatePicker.DatePickerMode.Default, null);
            // After the picker call, DocDate is rebuilt from whatever Persian text aFo holds,
            // converted to a Gregorian date.
            aFB.DocDate = DateTimeHelper.ToGregorianDate(aFo.Text);
        }

        private void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var hitTest = afC.HitTest(e.X, e.Y);
                // RowIndex is -1 for headers and empty space, so those clicks change nothing. A
                // right-click on a row that is already selected keeps the current multi-selection.
                if (hitTest.RowIndex >= 0 && !afC.Rows[hitTest.RowIndex].Selected)
                {
                    afC.ClearSelection();
                    afC.Rows[hitTest.RowIndex].Selected = true;
                    // Moving the current cell to the clicked row lets actions that read the
                    // current row act on the right-clicked item.
                    afC.CurrentCell = afC.Rows[hitTest.RowIndex].Cells[0];
                }
            }
        }

        private void btnDeleteItem_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(DeleteItemAsync, nameof(btnDeleteItem_Click));
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => HandleCellEndEditAsync(e), nameof(dataGridView_CellEndEdit));
        }

        private void BtnAddItem_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe( AddItemAsync, nameof(BtnAddItem_Click));
        }

        private void btnEditItem_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(EditItemAsync, nameof(btnEditItem_Click));
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void ApplyPercentToAllRows()
        {
            // The headers, default rates and icons are parallel arrays: index 0 is discount and
            // index 1 is tax, and the order must stay aligned.
            var headers = new[] { LanguageStrings.DiscountPercent, LanguageStrings.TaxPercent };
            var defaultPercents = new[] { AppSettingsHolder.CurrentSettings.DefaultDiscountRate.ToString(), AppSettingsHolder.CurrentSettings.DefaultVatRate.ToString() };
            var icons = new[] { Properties.Resources.Add24x24, Properties.Resources.Add24x24 };

            // The adder calls ApplyPercentChange with the chosen header and value. Its second
            // callback does nothing. aFI is disposed in OnFormClosing.
            aFI = new DataGridViewPercentAdder(afC, aFC, ApplyPercentChange, () => Task.CompletedTask);
            aFI.EnablePercentColumns(headers, icons, defaultPercents);
        }
        private void ApplyPercentChange(string percent, decimal value)
        {
            // aFH stays true only while the loop runs, and the finally block resets it even if a
            // property setter throws.
            aFH = true;
            try
            {
                foreach (var item in aFb)
                {
                    // For example, the discount header with 5 sets DiscountPercent to 5 on every
                    // item. A header that matches neither text leaves all items unchanged.
                    if (percent == LanguageStrings.DiscountPercent)
                        item.DiscountPercent = value;
                    else if (percent == LanguageStrings.TaxPercent)
                        item.TaxPercent = value;
                }
            }
            finally { aFH = false; }

            // The grid is refreshed once after the loop, and totals are recalculated afterwards
            // rather than per item.
            aFC.ResetBindings(false);
            EventHandlerExtensions.RunSafe( RecalculateTotalsAsync, nameof(ApplyPercentChange));
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            aFI?.Dispose();
            base.OnFormClosing(e);
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe( MoveItemUpAsync, nameof(btnMoveUp_Click));
        }
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe( MoveItemDownAsync, nameof(btnMoveDown_Click));
        }
        #endregion;

        /// <summary>
        /// انتقال آیتم انتخاب شده در جدول از یک ردیف به ردیف دیگر
        /// </summary>
        private async Task MoveItemAsync(int oldIndex, int newIndex)
        {
            // 1. بررسی اولیه ایندکس‌ها برای جلوگیری از خطای Out of Range
            if (oldIndex < 0 || oldIndex >= aFC.Count ||
                newIndex < 0 || newIndex >= aFC.Count)
            {
                // Out-of-range moves are ignored silently. For example, with three items, a
                // newIndex of -1 or 3 does nothing.
                return;
            }

            try
            {
                // حل مشکل طولانی شدن زمان تغییر مقدار تعداد در جابجایی ردیف ها در فاکتور های خرید و فروش
                afC.ApplyEdit();
                // Any pending cell edit is committed before the list is detached, so a typed value
                // is not lost or applied to the wrong row.
                if (afC.IsCurrentCellInEditMode) afC.EndEdit();

                // 2. استفاده از متد MoveItem از اشیاء مستقیم (جلوگیری از دسترسی به Current که نال می‌شود)
                aFC.DataSource = null;
                // The callback swaps the two items and their SortIndex values, and reports success
                // when SwapItems returns non-null. For example, with o=2 and n=1, item 2 gets
                // SortIndex 2 and item 1 gets SortIndex 3 before they swap places.
                aFb.MoveData(oldIndex, newIndex, 1, (o, n) =>
                {
                    if (o == n) return true;
                    aFb[o].SortIndex = n + 1;
                    aFb[n].SortIndex = o + 1;
                    return !aFb.SwapItems(o, n).IsNull();
                });
                // Reattaching aFb after the move makes the binding source see the new order.
                aFC.DataSource = aFb;

                // 3. بروزرسانی نمایش
                aFC.ResetBindings(false);

                // 4. حفظ انتخاب روی آیتم جابجا شده با استفاده از ایندکس مستقیم
                // جلوگیری از Focus Loss با اجرای مجدد بدون توقف برنامه
                if (newIndex >= 0 && newIndex < afC.Rows.Count)
                {
                    await RestoreSelectionSafelyAsync(newIndex);
                }

                // 5. مرتب سازی داخلی بایندینگ
                aFC.Position = newIndex;

                // 6. مرتب‌سازی مجدد مقدار شماره ردیف (در صورت جابجایی)
                ReorderSortIndices();

                // 7. محاسبه مجدد
                EventHandlerExtensions.RunSafe(RecalculateTotalsAsync, nameof(MoveItemAsync));
            }
            catch (Exception ex)
            {
                // Move errors are shown to the user here and are not passed on.
                DialogHelper.ShowError($"خطا در جابجایی آیتم: {ex.Message}", LanguageStrings.ErroR);
            }
        }

        /// <summary>
        /// اطمینان از اینکه شماره رکورد ها مطابق مقدارشان در جدول باشد
        /// </summary>
        private void ReorderSortIndices()
        {
            for (var i = 0; i < aFb.Count; i++)
            {
                // SortIndex is 1-based and follows list position. For example, three items get 1,
                // 2 and 3 whatever their earlier values.
                aFb[i].SortIndex = i + 1;
            }
        }

        /// <summary>
        /// غیرفعال کردن دکمه های بالاو پایین در صورت نبود شماره سطری در جدول
        /// </summary>
        private void UpdateMoveButtonsState()
        {
            // The null check comes before any use of CurrentRow.Index, so an empty grid or a
            // missing current row disables both buttons.
            if (aFF || afC.CurrentRow.IsNull() || aFb.Count == 0)
            {
                afi.Enabled = false;
                afI.Enabled = false;
                return;
            }

            var currentIndex = afC.CurrentRow.Index;
            // For example, with three items, row 0 enables only afI, row 2 enables only afi, and
            // row 1 enables both.
            afi.Enabled = currentIndex > 0;
            afI.Enabled = currentIndex < aFb.Count - 1;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F2 && !aFF)
            {
                // F2 adds an item the same way as the add button, except when aFF is set.
                EventHandlerExtensions.RunSafe(AddItemAsync, nameof(BtnAddItem_Click));
                return true; // جلوگیری از ادامه پردازش کلید
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // با dispose كردن منابع از مصرف نا اندازه حافظه جلوگیری میگردد
        protected override void Dispose(bool disposing)
        {
            // aFi is disposed only on an explicit dispose, not from a finalizer. aFI is released
            // separately in OnFormClosing.
            if (disposing && aFi != null)
            {
                aFi.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
