/*
 * Handles the inventory count form's toolbar and keyboard actions. Starting or editing a count
 * opens a new form instance and closes this one. The grid can be exported to Excel or PDF. Row
 * add, delete and move, plus F2, go through EventHandlerExtensions.RunSafe with a localized error
 * message. Move buttons are enabled from the current row's position within aBc, and
 * UpdateSortIndexes renumbers items in aBc order.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.DataGridViewExport;
using Belvivex.App.Utilities.Helpers;
using QuestPDF.Infrastructure;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmInventoryCount : BaseForm
    {
        private void NewInventoryCount()
        {
            // If the user declines the confirmation, nothing changes and this form stays open.
            if (!DialogHelper.ShowQuestion(Resources.tj("StaticConfirmNewInventoryText"), Resources.tj("StaticConfirmation")))
                return;
            FormFactory.ShowAndClose(FormFactory.CreateInventoryCountForm(0L, true, false), this);
        }

        private void EditInventoryCount()
        {
            // A null or non-positive aBH means no count is selected, so an error is shown before
            // any confirmation is asked.
            if (!aBH.HasValue || aBH.GetValueOrDefault() <= 0L)
            {
                DialogHelper.ShowError(Resources.tj("StaticNoInventorySelectedToEdit"), Resources.tj("StaticError"));
                return;
            }
            if (!DialogHelper.ShowQuestion(Resources.tj("StaticConfirmModifyInventoryText"), Resources.tj("StaticConfirmation")))
                return;
            FormFactory.ShowAndClose(FormFactory.CreateInventoryCountForm(aBH.Value, false, false), this);
        }

        private void BtnExportExcel_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions
                    .RunSafe(new Func<Task>(x),
                        Resources.tj("StaticExportDgvToExcelError"));
        }

        private void BtnExportPdf_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions
                    .RunSafe(new Func<Task>(Y),
                        Resources.tj("StaticExportDgvToPDFError"));
        }

        private void ExportToExcel()
        {
            try
            {
                // An empty grid shows an info message instead of writing an empty file.
                if (aBN.Rows.Count == 0)
                {
                    DialogHelper.ShowInfo(Resources.tj("StaticNoRecordsForExport"), Resources.tj("StaticInfo"));
                    return;
                }
                // The name is the current Persian date with a resource-defined substring removed
                // and trimmed, plus a resource suffix. The extension is appended only for the file
                // path; the bare name is also passed as the third argument.
                string destinationFileName = DateTimeHelper.GetCurrentPersianDate().Replace(Resources.tj("StaticPersianDateTimeExport"), Resources.tj("StaticEmpty")).Trim() + Resources.tj("StaticExportedInventory");
                ExcelExportHelper.ExportToExcel((DataGridView)aBN, destinationFileName + Resources.tj("StaticExcelExportExtension"), destinationFileName);
            }
            catch(Exception ex)
            {
                DialogHelper.ShowError(Resources.tj("StaticErrorOnExportingDataToExcel") + ex.Message, Resources.tj("StaticError"));
            }
        }

        private void ExportToPdf()
        {
            try
            {
                // QuestPDF requires a license type to be set before documents are generated, so it
                // is assigned here on every export.
                QuestPDF.Settings.License = LicenseType.Community;
                // The PDF name is a resource prefix followed by aBC.DocNo.
                string destinationFileName = Resources.tj("StaticInventory") + aBC.DocNo;
                QuestPdfExportHelper.ExportToPdf(aBN, destinationFileName, true);
            }
            catch(Exception ex)
            {
                DialogHelper.ShowError(Resources.tj("StaticErrorOnExportingDataToPDF") + ex.Message, Resources.tj("StaticError"));
            }
        }

        private void BtnDeleteRow_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions
                    .RunSafe(new Func<Task>(Z),
                        Resources.tj("StaticDeleteCurrentRecordError"));
        }

        private void BtnAddRow_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions
                    .RunSafe(new Func<Task>(aA),
                        Resources.tj("StaticShowDetailFormDgNewRowError"));
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            // Calling Close on a form that is already disposed would fail, so the call is skipped.
            if (IsDisposed)
                return;
            Close();
        }

        private Task InvokeUiAsync(Action action)
        {
            // When the form is disposed or has no handle, the action is skipped silently and a
            // completed task is returned.
            if (IsDisposed || !IsHandleCreated)
                return Task.CompletedTask;

            if (InvokeRequired)
            {
                var tcs = new TaskCompletionSource<bool>();
                try
                {
                    // Invoke blocks until the action has run on the UI thread, so the returned
                    // task is already complete. An exception from the action other than
                    // ObjectDisposedException propagates to the caller.
                    Invoke(new Action(() =>
                    {
                        action();
                        tcs.SetResult(true);
                    }));
                }
                catch (ObjectDisposedException)
                {
                    // A form disposed during marshalling counts as completion rather than an
                    // error.
                    tcs.SetResult(true);
                }
                return tcs.Task;
            }
            else
            {
                action();
                return Task.CompletedTask;
            }
        }

        private void BtnMoveUp_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions
                    .RunSafe(new Func<Task>(aB),
                        Resources.tj("StaticMoveUpDownError"));
        }

        private void BtnMoveDown_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions
                    .RunSafe(new Func<Task>(ab),
                        Resources.tj("StaticMoveUpDownError"));
        }

        private void UpdateSortIndexes()
        {
            // Indexes are 1-based in list order, so three items get 1, 2 and 3.
            for (int i = 0; i < aBc.Count; i++)
                aBc[i].SortIndex = i + 1;
        }

        private void HandleMoveUpDownButtonsPrivilege()
        {
            // Both move buttons are disabled while aBg is set, when no row is current, or when aBc
            // is empty.
            if (aBg || aBN.CurrentRow == null || aBc.Count == 0)
            {
                if (abf != null)
                    ((Control)abf).Enabled = false;
                if (abF != null)
                    ((Control)abF).Enabled = false;
            }
            else
            {
                // With three items, index 0 enables only abF, index 2 enables only abf, and index
                // 1 enables both.
                int index = ((DataGridViewBand)aBN.CurrentRow).Index;
                if (abf != null)
                    ((Control)abf).Enabled = index > 0;
                if (abF != null)
                    ((Control)abF).Enabled = index < aBc.Count - 1;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F2 runs aC only while aBg is false. Returning true stops the key from being
            // processed further.
            if (keyData == Keys.F2 && !aBg)
            {
                EventHandlerExtensions
                    .RunSafe(new Func<Task>(aC),
                        Resources.tj("StaticSaveError"));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // aBJ is released only on explicit disposal, not during finalization.
            if (disposing && aBJ != null)
                aBJ.Dispose();
            base.Dispose(disposing);
        }
    }
}
