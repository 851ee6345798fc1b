/*
 * Loads this inventory-shift form's data, shows its warehouse names, reorders its detail rows and
 * opens its save and print flows. A picks one load path by the abR flag, then awaits f and G in
 * that order. Any failure is logged, and the status bar and an error dialog report it if the form
 * still exists. q moves one item within abO while list events are muted and the flags abt and abU
 * are raised, then reselects the moved row.
 */
using Belvivex.Core.Data;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Utilities;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmInventoryShift : BaseForm
    {
        private async Task A()
        {
            try
            {
                // Only one of e and F runs, before f and G.
                if (abR)
                {
                    await e();
                }
                else
                {
                    await F();
                }
                await f();
                await G();
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, VocabularyClass.bIJ);
                // The handler can run after the form is closed, so the check avoids touching
                // disposed controls.
                if (!this.IsDisposed)
                {
                    ((Control)this).InvokeSafe((Action)delegate
                    {
                        toolStripStatusLabel1.Text = String.Format(VocabularyClass.f, VocabularyClass.j, ex.Message);
                        DialogHelper.ShowError(string.Format(VocabularyClass.a, VocabularyClass.h, ex.Message), VocabularyClass.i);
                    });
                }
            }
        }

        private async Task b()
        {
            // A new context is created for each call and disposed asynchronously when the method
            // ends.
            await using var db = await abP.CreateDbContextAsync();
            // An id of zero or less skips the lookup, and a warehouse that is not found also
            // leaves the text box as it was.
            if (abn.SourceWarehouseId > 0)
            {
                Warehouses fromWarehouse = await db.Warehouses
                    .FirstOrDefaultAsync(w => w.Id == abn.SourceWarehouseId);
                if (fromWarehouse != null)
                {
                    ((Control)this).InvokeSafe((Action)delegate
                    {
                        // The text is set through InvokeSafe, so the assignment is marshalled to
                        // the control's thread.
                        TxtFromWarehouse.Text = fromWarehouse.Name ?? string.Empty;
                    });
                }
            }

            if (abn.DestinationWarehouseId > 0)
            {
                Warehouses toWarehouse = await db.Warehouses
                    .FirstOrDefaultAsync(w => w.Id == abn.DestinationWarehouseId);
                if (toWarehouse != null)
                {
                    ((Control)this).InvokeSafe((Action)delegate
                    {
                        TxtToWarehouse.Text = toWarehouse.Name ?? string.Empty;
                    });
                }
            }
        }

        private async Task q(int fromIndex, int toIndex)
        {
            // Negative, out-of-range or equal indexes return before any flag or list is touched.
            if (fromIndex < 0 || toIndex < 0)
            {
                return;
            }
            if (fromIndex >= abO.Count || toIndex >= abO.Count)
            {
                return;
            }
            if (fromIndex == toIndex)
            {
                return;
            }

            // Both flags stay true until the finally below, which clears them even when the move
            // throws.
            abU = true;
            abt = true;
            try
            {
                ((Control)aCl).SuspendLayout();
                // With events muted, the remove and insert do not each refresh the grid;
                // ResetBindings rebinds once afterwards. Moving index 3 to 0 removes the item,
                // then inserting it at 0 shifts items 0 to 2 down by one.
                abo.RaiseListChangedEvents = false;
                try
                {
                    var selectedItem = abO[fromIndex];
                    abO.RemoveAt(fromIndex);
                    abO.Insert(toIndex, selectedItem);
                    // P runs after the move, while list events are still off.
                    P();
                }
                finally
                {
                    abo.RaiseListChangedEvents = true;
                    abo.ResetBindings(false);
                    ((Control)aCl).ResumeLayout();
                }

                // The guard keeps the selection from indexing past the grid when it has fewer rows
                // than toIndex or no columns.
                if (toIndex < aCl.Rows.Count && aCl.Columns.Count > 0)
                {
                    aCl.CurrentCell = aCl.Rows[toIndex].Cells[0];
                }

                await H();
            }
            catch (Exception ex)
            {
                // A failed move is only logged; no dialog is shown.
                AppLogger.LogError(ex, VocabularyClass.bIj);
            }
            finally
            {
                abt = false;
                abU = false;
            }
            // p runs after both flags are cleared, whether or not the move succeeded.
            p();
        }

        private async Task aD()
        {        
            await Belvivex.App.Modules.PrintModule.Utilities.ReportPrinter.ShowAsync(aA, VocabularyClass.bdG);
        }

        private async Task ConfirmAndSaveAsync()
        {
            // Declining the question returns without saving.
            if (!DialogHelper.ShowQuestion(VocabularyClass.bhn, VocabularyClass.abo))
            {
                return;
            }
            await ButtonHelper.RunFullLockAsync(abv.BtnSave, W);
        }

        private async Task aF()
        {
            var report = await abQ.GetReportDataAsync(this.Name, abn.Id);

            // A null report stops with a warning before any print form is created.
            if (report == null)
            {
                DialogHelper.ShowWarning(VocabularyClass.bdF, VocabularyClass.sj);
                return;
            }

            var printForm = new App.Modules.PrintModule.Forms.FrmPrintSelector(abQ, abP, this.Name, VocabularyClass.bID, report, abn.Id);

            await App.Utilities.Helpers.FormDialogHelper.ShowDialogAsync(printForm, this);
        }
    }
}
