/*
 * Lets the inventory-shift form pick its source and destination warehouses and print the document
 * after saving it. Each picker opens its own short-lived database context and offers only active
 * warehouses. A choice is stored both in a form field and in the movement DTO, and the warehouse
 * is shown as id, dash, name. Printing saves first, then loads report data for the saved document
 * id and passes it to a print selector dialog, and the form is disposed once that dialog closes.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Modules.PrintModule.Forms;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.stk
{
    public partial class FrmInventoryShift : BaseForm
    {
        /// <summary>
        /// Returns true even when the selector is cancelled; a null result leaves the previous
        /// choice, the DTO and the text box unchanged.
        /// </summary>
        private async Task<bool> SelectSourceWarehouse()
        {
            await using var dbContext = await dbContextFactory.CreateDbContextAsync();

            var selectedWarehouse = await SelectorService.ShowSelectorAsync<Warehouses>(
                dbContext,
                title: Constants.Selectors.WarehouseSelectorTitle,
                filter: w => w.IsActive,
                searchExpression: w => w.Name,
                displayExpression: w => w.Id.ToString(),
                valueExpression: w => w.Id
            );

            if (selectedWarehouse != null)
            {
                sourceWarehouseId = selectedWarehouse.Id;
                // The field and the DTO are set together so that they hold the same warehouse id.
                dtoMovement.SourceWarehouseId = sourceWarehouseId;

                txtSelectedSourceWarehouse.Text = $"{selectedWarehouse.Id}{Constants.GeneralConstants.Dash}{selectedWarehouse.Name}";
            }

            return true;
        }

        private async Task<bool> SelectDestinationWarehouse()
        {
            await using var dbContext = await dbContextFactory.CreateDbContextAsync();

            var selectedWarehouse = await SelectorService.ShowSelectorAsync<Warehouses>(
                dbContext,
                title: Constants.Selectors.DestinationWarehouseSelectorTitle,
                filter: w => w.IsActive,
                searchExpression: w => w.Name,
                displayExpression: w => w.Id.ToString(),
                valueExpression: w => w.Id
            );

            if (selectedWarehouse != null)
            {
                destinationWarehouseId = selectedWarehouse.Id;
                // Same as the source picker: the field and the DTO change only on a non-null
                // selection.
                dtoMovement.DestinationWarehouseId = destinationWarehouseId;

                txtSelectedDestinationWarehouse.Text = $"{selectedWarehouse.Id}{Constants.GeneralConstants.Dash}{selectedWarehouse.Name}";
            }

            return true;
        }

        public async Task<bool> PrintDocAsync()
        {
            var (isSaved, documentId) = await SaveDocAsync();

            // A failed save or a non-positive id stops printing here with false, and no message is
            // shown.
            if (!isSaved || documentId <= 0)
            {
                return false;
            }

            var reportResult = await reportService.GetReportDataAsync(
                Name,
                documentId,
                null,
                null
            );

            if (reportResult == null)
            {
                CustomMessageBox.Show(LocalizationHelper.GetString(Constants.Resources.ReportNotAvailable));
                // Returns true because the document was saved, even though nothing is printed.
                return true;
            }


            var selector = new FrmPrintSelector(
                reportService,
                dbContextFactory,
                Name,
                CurrentLanguage,
                reportResult,
                documentId
            );

            // The form hides while the print dialog is open, and the finally block disposes it
            // even if the dialog throws, so the form cannot be used after printing.
            Hide();
            try
            {
                await FormDialogHelper.ShowDialogAsync(selector);
            }
            finally
            {
                if (!IsDisposed) Dispose();
            }

            return true;
        }
    }
}
