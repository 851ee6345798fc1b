/*
 * Loads and shows the document's warehouse, moves detail rows within the grid, starts printing,
 * preview and a confirmed save, and reads a stock document from the database. Each database read
 * opens its own context from `_contextFactory` and disposes it when the method ends. Moving a row
 * edits `_stockDetails` while binding notifications are off, then refreshes the grid once,
 * renumbers the rows and recalculates totals.
 */
using FastReport;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.PrintModule.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.ViewModels.Stk;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmStockDoc : BaseForm
    {
        #region Show The Found data

        private async Task GetWarehouse()
        {
            // A warehouse id of zero or less counts as none, so no query runs.
            if (_header.WarehouseId <= 0)
                return;

            await using var context = await _contextFactory.CreateDbContextAsync();

            // After ConfigureAwait(false) the code may resume off the UI thread, so the combo is
            // updated through InvokeSafe.
            var warehouse = await context.Warehouses.FirstOrDefaultAsync(x => x.Id == _header.WarehouseId).ConfigureAwait(false);

            if (warehouse != null)
                this.InvokeSafe(() =>
                {
                    ComboHelper.SetSelectedById(ddlWarehouses, warehouse.Id);
                    ddlWarehouses.BackColor = System.Drawing.Color.Lavender;
                });
        }

        #endregion

        #region Api

        protected async Task ChangeRecordOrder(int oldIndex, int newIndex)
        {
            // Out-of-range or equal indexes return before any flag is set, so nothing has to be
            // cleared.
            if (oldIndex < 0 || newIndex < 0 ||
        oldIndex >= _stockDetails.Count ||
        newIndex >= _stockDetails.Count ||
        oldIndex == newIndex)
                return;

            _stockChanged = true;
            // Both flags are cleared in the finally block below, even when the move fails.
            _isDetailMoving = true;

            try
            {
                dgvStockDetails.SuspendLayout();
                // With notifications off, the remove and the insert do not each refresh the grid.
                // ResetBindings(false) then refreshes it once, with values only.
                _bindingSource.RaiseListChangedEvents = false;

                try
                {
                    var item = _stockDetails[oldIndex];

                    // Moving index 0 to 2 in [A,B,C] gives [B,C] after the remove and [B,C,A]
                    // after the insert.
                    _stockDetails.RemoveAt(oldIndex);
                    _stockDetails.Insert(newIndex, item);

                    ReNumberRecords();
                }
                finally
                {
                    _bindingSource.RaiseListChangedEvents = true;
                    _bindingSource.ResetBindings(false);
                    dgvStockDetails.ResumeLayout();
                }

                // The grid row count is checked before the current cell is set.
                if (newIndex < dgvStockDetails.Rows.Count && dgvStockDetails.Columns.Count > 0)
                {
                    dgvStockDetails.CurrentCell = dgvStockDetails.Rows[newIndex].Cells[0];
                }

                await CalculateTotal();
                EnableEditMode();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown.
                AppLogger.LogError(ex, Constants.Messages.SaveError);
            }
            finally
            {
                _isDetailMoving = false;
                _stockChanged = false;
            }
            // This runs after the flags are cleared, whether or not the move succeeded.
            ReturnToBrowseMode();
        }

        #endregion

        #region Data Commands

        private async Task DoPrintAsync()
        {
            // The report is looked up by form name and document id. A null result shows a message
            // and stops.
            var reportResult = await _reportService.GetReportDataAsync(this.Name, _header.Id);
            if (reportResult == null)
            {
                CustomMessageBox.Show(Constants.Printing.ReportNotFound);
                return;
            }
            await FormDialogHelper.ShowDialogAsync(new FrmPrintSelector(_reportService, _contextFactory, this.Name, Constants.FormTitles.StockDoc, reportResult, _header.Id), this); ;
        }

        private async Task DoPreviewAsync()
        {
            // BuildReportAsync is passed as a delegate for ReportPrinter to call.
            await ReportPrinter.ShowAsync(BuildReportAsync, "Stock Document");
        }

        private async Task DoSaveRecord()
        {
            // If the user declines, nothing is saved. Otherwise SaveRecordAsync runs through
            // RunFullLockAsync with the save button.
            if (!DialogHelper.ShowQuestion(Constants.Messages.ConfirmSave, Constants.Buttons.ConfirmTitle)) return;
            await ButtonHelper.RunFullLockAsync(_toolbar.BtnSave, SaveRecordAsync);
        }

        #endregion

        #region Database

        protected virtual async Task<StockDocs> LoadStockDoc(long id)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();

            // The details and both user navigations are loaded in the same query.
            var doc = await context.StockDocs
                .Include(x => x.StockDocDetails)
                .Include(x => x.InsertedByNavigation)
                .Include(x => x.UpdatedByNavigation)
                .FirstOrDefaultAsync(x => x.Id == id);

            // A missing id throws InvalidOperationException instead of returning null.
            if (doc == null)
                throw new InvalidOperationException(Constants.Messages.NoDataFound);

            return doc;
        }

        #endregion
    }
}
